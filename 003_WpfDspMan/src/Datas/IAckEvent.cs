/*
 * OnAckEvent callback receiving type, pid, addr, fid and an untyped object.
 */
using System;
using WpfDspMan.Types;

namespace WpfDspMan.Datas
{
    public interface IAckEvent
    {
        void OnAckEvent(uint type, uint pid, uint addr, UInt16 fid, object obj);
    }
}
