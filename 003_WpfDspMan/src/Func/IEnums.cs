using WpfDspMan.Datas;

namespace WpfDspMan.Func
{
    /// <summary>
    /// Function ids of the paged transfers whose replies drive the next page.
    /// </summary>
    public enum IEnums
    {
        F_NAME_GET = FunIndex.PL_FUN_AM_SYNC,               //保存分包，按进度上报
        F_RFID = FunIndex.PL_FUN_LOAD_PACKAGE,              //读取分包，回复请求缺少的包
        F_PRESET_DATA_GET = FunIndex.PL_FUN_UPGRADE_PACKAGE //升级分包
    }
}
