/*
 * Turns raw bytes from the receive pipe into parsed device replies. CheckData finds the first
 * complete packet whose checksum matches, takes the bytes up to its end out of the pipe, and hands
 * them to CheckParser. CheckParser loads them into one DataPackage, raises events that ask for
 * further packets of a multi-packet transfer and report progress, and, once all packets are in and
 * the checksum holds, converts the payload with Parser and passes it to the registered IAckEvent.
 * Multi-packet state lives in DataPackage's static buffer, so every DspAck shares it.
 */
using System.Windows;

using CommLib.bytes;
using CommLib.comm;

using PortLib;

namespace WpfDspMan.Datas
{
    public class DspAck
    {
        /// <summary>
        /// Raised with the function code, the zero-based packet number for the device to send next,
        /// and the total.
        /// </summary>
        public delegate void AckRequestPack(int funId, int cur, int tot);
        public event AckRequestPack OnAckRequestPack;

        public delegate void AckProgress(int cur, int tot);
        public event AckProgress OnAckProgress;

        /// <summary>
        /// Same value as DataPackage.FRAME_HEADER_ID; FindPackage and CheckParser both search for
        /// it.
        /// </summary>
        private const uint DATA_BLOCK_HEADER = 0x12167707;

        /// <summary>
        /// 处理过的数据
        /// </summary>
        private readonly DataPackage _dp = new DataPackage();

        /// <summary>
        /// Receives each fully assembled reply; when none is set, replies are parsed and then
        /// dropped.
        /// </summary>
        private IAckEvent _ackEvent;

        private const bool DEBUG = false;

        /// <summary>
        /// Set while a multi-packet transfer still has missing packets, and cleared when a complete
        /// payload passes its checksum.
        /// </summary>
        private bool _isRetry = false;

        /// <summary>
        /// Time in milliseconds of the last parsed packet.
        /// </summary>
        private long _retryTime = 0;

        public void SetEvent(IAckEvent e)
        {
            _ackEvent = e;
        }

        /// <summary>
        /// 由框架循环传入接收到的数据，它从中解析，若遇到完整DATA_BLOCK块，记录并解析它。
        /// - 注： 防止有截获，只剖析完整块（头标识+尾标识）
        /// </summary>
        /// <param name="pipe"></param>
        /// <returns></returns>
        public bool CheckData(ref DataPipe pipe)
        {
            // 发现数据包,将其转存 
            var found = FindPackage(ref pipe, pipe.Size());
            // null means no header in the pipe is followed by a full packet with a matching
            // checksum. The pipe is left untouched, so later bytes can complete a packet.
            if (found == null)
            {
                return false;
            }
            if (found.PosLen < 0)
            {
                return false;
            }

            // PosHead plus size equals PosEnd, so the count asked from the pipe reaches through
            // the packet's checksum. CheckParser is told where the header sits in the returned
            // array.
            int size = found.PosEnd - found.PosHead;
            if (size > 0)
            {
                byte[] array = pipe.PipeOut((size + found.PosHead));
                CheckParser(array, found.PosHead, size);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 单次有效数据剖析
        /// </summary>
        /// <param name="array"></param>
        /// <param name="start"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        private int CheckParser(byte[] array, int start, int len)
        {
            int index = start;
            // Needs room for the 16 framing bytes after start. The scan below stops at once when
            // start already sits on a header, as FindPackage places it.
            if (index + 16 <= array.Length && index >= 0)
            {
                while (ByteHelper.ArrayGetU32(array, index) != DATA_BLOCK_HEADER && index < start + len)
                {
                    index++;
                }
                if (ByteHelper.ArrayGetU32(array, index) != DATA_BLOCK_HEADER)
                {
                    return 0;
                }

                // 收到的包已请求包，重置一下重发时间
                index = _dp.FromArray(array, index);
                _retryTime = DateTimeHelper.CurrentNowTimeMillis();

                // For a load transfer, asks for the first missing packet. With a total of 3 and
                // packets 0 and 2 stored, GetNeedPackage returns 2, so index 1 is requested. Once
                // every slot is filled it returns 0 and no request is raised.
                if (_dp.FunIndex == FunIndex.PL_FUN_LOAD_PACKAGE)
                {
                    int cur = DataPackage.GetNeedPackage();
                    if (cur > 0)
                    {
                        if (OnAckRequestPack != null)
                        {
                            OnAckRequestPack(_dp.FunIndex, cur - 1, _dp.GetTot());
                        }
                        if (OnAckProgress != null)
                        {
                            OnAckProgress((int) _dp.GetCur(), _dp.GetTot());
                        }
                    }
                }
                else if (_dp.FunIndex == FunIndex.PL_FUN_AM_SYNC)
                {
                    // A sync packet numbered 0 of 0 is a single reply and raises nothing;
                    // otherwise, when a total is given, the device's own numbers are passed on.
                    if (_dp.GetCur() != 0 || _dp.GetTot() != 0)
                    {
                        if (_dp.GetTot() > 0)
                        {
                            if (OnAckRequestPack != null)
                            {
                                OnAckRequestPack(_dp.FunIndex, _dp.GetCur(), _dp.GetTot());
                            }
                            if (OnAckProgress != null)
                            {
                                OnAckProgress((int)_dp.GetCur(), _dp.GetTot());
                            }
                        }
                    }
                }
                else if (_dp.FunIndex == FunIndex.PL_FUN_UPGRADE_PACKAGE)
                {
                    if (_dp.GetTot() > 0)
                    {
                        if (OnAckRequestPack != null)
                        {
                            OnAckRequestPack(_dp.FunIndex, _dp.GetCur(), _dp.GetTot());
                        }
                    }
                }

                // 识别否拆包
                if (!_dp.IsDone())
                {
                    // Returning here keeps the partial transfer in the static buffer for the next
                    // call.
                    _isRetry = true;
                    return 0;
                }
                // The checksum is recomputed over the last packet's payload only.
                if (!_dp.CheckCrc())
                {
                    return 0;
                }
                _isRetry = false;

                // GetData joins all slots for a multi-packet transfer; a single packet gives its
                // own payload.
                var result = Parser(_dp.FunIndex, _dp.GetData());
                if(_ackEvent!=null)
                {
                    _ackEvent.OnAckEvent(DataPackage.HeaderId, DataPackage.ProductId, 0, _dp.FunIndex, result);
                }
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 数据组装
        /// </summary>
        /// <param name="fid"></param>
        /// <param name="dats"></param>
        /// <returns></returns>
        private static object Parser(ushort fid, byte[] dats)
        {
            // Picks the structure each function code's payload is decoded into; codes not listed
            // return null. Preset name delete replies use the same layout as preset name get, and
            // preset load and load-package payloads are read into an InfoTab.
            switch (fid)
            {
                case FunIndex.PL_FUN_ACK:
                    return FunIndex.RawDeserialize(dats, typeof(FunIndex.CommErrRcvStr));
               
                case FunIndex.PL_FUN_DEVICE_INFO_GET:
                    var ss = new FunIndex.DeviceInfo();
                    ss.Parser(new ByteStream(dats));
                    return ss;
                 
                case FunIndex.PL_FUN_LINK_STATUS_GET:
                    return FunIndex.RawDeserialize(dats, typeof(FunIndex.CommLinkRcvStr));

                case FunIndex.PL_FUN_AUDIO_SET:
                    return FunIndex.RawDeserialize(dats, typeof(FunIndex.CommAmRcvStr));
                case FunIndex.PL_FUN_AUDIO_GET:
                    return FunIndex.RawDeserialize(dats, typeof(FunIndex.CommAmRcvStr));
                case FunIndex.PL_FUN_PRESET_INFO_SET:
                    return FunIndex.RawDeserialize(dats, typeof(FunIndex.CommPresetInfoSetStr));
                case FunIndex.PL_FUN_PRESET_INFO_GET:
                    return FunIndex.RawDeserialize(dats, typeof(FunIndex.CommPresetInfoGetStr));
                case FunIndex.PL_FUN_PRESET_SAVE:
                    return FunIndex.RawDeserialize(dats, typeof(FunIndex.CommPresetSaveStr));
                case FunIndex.PL_FUN_PRESET_LOAD:
                    // An empty payload for a preset load gives null instead of an empty table.
                    if (dats == null || dats.Length == 0) return null;
                    {
                        var tab = new InfoTab();
                        var bs = new ByteStream(dats);
                        tab.OnStream(bs,false);
                        return tab;
                    }
                case FunIndex.PL_FUN_PRESET_NAME_SET:
                    return FunIndex.RawDeserialize(dats, typeof(FunIndex.CommPresetNameSet));

                case FunIndex.PL_FUN_PRESET_NAME_GET:
                    return FunIndex.RawDeserialize(dats, typeof(FunIndex.CommPresetNameGet));

                case FunIndex.PL_FUN_PRESET_NAME_DEL:
                    return FunIndex.RawDeserialize(dats, typeof(FunIndex.CommPresetNameGet));

                case FunIndex.PL_FUN_DELAY_TIME_SET:
                    return FunIndex.RawDeserialize(dats, typeof(FunIndex.CommDelayTimeRcvStr));
                case FunIndex.PL_FUN_ACTIVE_SET:
                    return FunIndex.RawDeserialize(dats, typeof(FunIndex.CommActiveRcvStr));
                case FunIndex.PL_FUN_ACTIVE_GET:
                    return FunIndex.RawDeserialize(dats, typeof(FunIndex.CommActiveRcvStr));

                case FunIndex.PL_FUN_PHONE_CALL_GET:
                    return FunIndex.RawDeserialize(dats, typeof(FunIndex.CommPhoneCallRcvStr));

                case FunIndex.PL_FUN_UC_MEMORY_GET:
                    return FunIndex.RawDeserialize(dats, typeof(FunIndex.CommUcMemGet));

                case FunIndex.PL_FUN_LOAD_PACKAGE:
                    var tab1 = new InfoTab();
                    var bs1 = new ByteStream(dats);
                    tab1.OnStream(bs1,false);
                    return tab1;
            }

            return null;
        }

        /// <summary>
        /// 找数据包
        /// </summary>
        /// <remarks>
        /// 收到数据包时，需要判别CRC及拆分包问题
        /// </remarks>
        /// <param name="pipe"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        private static FindResult FindPackage(ref DataPipe pipe, int len)
        {
            // Tries each offset as a possible header and reads the word count at offset +6.
            // Example: a header at 3 with a count of 2 gives 8 payload bytes and end = 3 + 12 + 8
            // + 4 = 27; the stored checksum is read at 23, and the computed one covers bytes 15 to
            // 22. A candidate that runs past the pipe or fails the checksum is skipped, and the
            // scan goes on.
            var result = new FindResult();

            for (int i = 0; i < len; i++)
            {
                if (pipe.GetAtU32(i) == DATA_BLOCK_HEADER)
                {
                    int pos = i;

                    int length = pipe.GetAtU16(pos + 6) * 4;
                    int end = pos + 12 + length + 4; // 包头4，功能码2，数据长度2，总包数2，当包数2，数据长度*4，crc4
                    if (end <= 0)
                    {
                        continue;
                    }
                    if (end > pipe.Size())
                    {
                        continue;
                    }
                    uint crcr = pipe.GetAtU32(end - 4);
                    uint crcc = DataPackage.MakePipeCrc32(pipe, pos+12, length);

                    result.PosHead = pos;
                    result.PosEnd = end;
                    result.PosLen = length;
                    if (crcr == crcc)
                    {
                        return result;
                    }
                }
            }
            return null;
        }

    }
}
