/*
 * Result codes numbered 0 to 10 in declared order, covering error kinds and preset-save and reset
 * outcomes.
 */
namespace WpfDspMan.Types
{
    public enum EAckType
    {
        NO_ERROR,
        DATA_ERROR,
        CRC_ERROR,
        PRO_ID_ERROR,
        DEV_ADDR_ERROR,
        COMM_FUN_ERROR,
        COMM_AMP_HOT_ERROR,
        COMM_AMP_AAC_ERROR,
        COMM_PRESET_SAVE_NOERROR,
        COMM_PRESET_SAVE_ERROR,
        COMM_RESET_DONE,
    }
}
