/*
 * Keeps every reply in arrival order, with the list doubling as the lock. WaitFor blocks on that
 * lock until a matching reply arrives or a wait times out.
 */
using System.Collections.Generic;
using System.Threading;
using WpfDspMan.Datas;

namespace DspMan.Tests
{
    /// <summary>
    /// Records the replies DspAck hands on, and lets a test wait for one function id.
    /// </summary>
    public class AckRecorder : IAckEvent
    {
        public readonly List<(ushort Fid, object Obj)> Acks = new List<(ushort, object)>();

        public void OnAckEvent(uint type, uint pid, uint addr, ushort fid, object obj)
        {
            lock (Acks)
            {
                Acks.Add((fid, obj));
                // Wakes every waiting WaitFor so it rescans the list.
                Monitor.PulseAll(Acks);
            }
        }

        public object WaitFor(ushort fid, int skip = 0, int timeoutMs = 5000)
        {
            lock (Acks)
            {
                while (true)
                {
                    int seen = 0;
                    // skip counts matching replies from the start of the list, so skip 1 returns
                    // the second reply with this fid. A null payload comes back as "(null)", so a
                    // null result means a timeout.
                    foreach (var a in Acks)
                        if (a.Fid == fid && seen++ == skip)
                            return a.Obj ?? "(null)";
                    // The timeout restarts after each wake-up, so replies with other ids can
                    // stretch the total wait.
                    if (!Monitor.Wait(Acks, timeoutMs))
                        return null;
                }
            }
        }
    }
}
