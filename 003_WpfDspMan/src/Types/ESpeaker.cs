/*
 * Speaker values numbered 0 to 7, SPEAKER_L through SPEAKER_OFF in declared order.
 */
namespace WpfDspMan.Types
{
    public enum ESpeaker
    {
        SPEAKER_L,
        SPEAKER_M,
        SPEAKER_ML,
        SPEAKER_H,
        SPEAKER_MH,
        SPEAKER_ALL,
        SPEAKER_SW,
        SPEAKER_OFF,
    }
}
