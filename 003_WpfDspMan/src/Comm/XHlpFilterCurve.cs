namespace WpfDspMan.Comm
{
}
