/*
 * Describes what an output channel drives, as raw Site, Side and Speaker codes, and turns those
 * codes into a readable name built from localized resource strings. OnReadWrite and OnStream move
 * only those three uints. The name helpers branch on an io flag: 0 means an output, named from
 * site, side and speaker, and any other value means an input, named by its 1-based channel number.
 * The instance helpers cast the stored uints to ESite, ESide and ESpeaker and delegate to the
 * static ones.
 */
using CommLib.bytes;
using System.Windows;

namespace WpfDspMan.Types
{
    public struct AmOutputModeBase : IByteReadWrite, IByteStream, IDataCheck
    {
        /// <summary>
        /// This static table holds {low, high} frequency pairs in Hz, one row per site combination
        /// as labelled on each row. For example, row 0 spans 20 to 500.
        /// </summary>
        public static readonly ushort[,] FreqScope = new ushort[,]{
         /* Site_F top      150W */{20,500},
         /* Site_C mid       80W */{600,1500},
         /* Site_R lower    190W */{20,1600},
         /* Site_Sw        500W */{2200,20000},
         /* Site F+R 70+190W */{600,20000},
         /* Site F+C+R      all */{20,20000},
         /* Site_Sub        all */{20,150},
         /* Site_Sub        all */{20,20000}};

        public uint Site;
        public uint Side;
        public uint Speaker;

        /// <summary>
        /// Used only in the input-channel label and in ToString. InfoTab sets it to the slot's
        /// index; it is never streamed.
        /// </summary>
        internal byte _chn;//逻辑通道，从0开始，仅供显示使用(主控可能进行调整)
        public void OnReadWrite(ByteFile b)
        {
            Site = b & Site;
            Side = b & Side;
            Speaker = b & Speaker;
        }

        public string MakeName()
        {
            return MakeName((ESite)Site, (ESide)Side, (ESpeaker)Speaker);
        }

        public string GetMakeName(uint io)
        {
            if (io == 0)
            {
                return MakeName();
            }
            else
            {
                // For inputs the zero-based _chn is shown one higher, so a _chn of 0 gives channel
                // 1.
                return "输入通道" + (_chn + 1);
            }
        }

        public static string MakeName(ESite site, ESide side, ESpeaker speaker)
        {
            string str = "";
            // Every lookup needs Application.Current and a string resource under each key.
            // FindResource throws if a key is missing, and the cast throws if the resource is not
            // a string. All keys are looked up on every call, even those the chosen codes do not
            // use.
            string siteF = (string)Application.Current.FindResource("Site F");
            string siteC = (string)Application.Current.FindResource("Site C");
            string siteR = (string)Application.Current.FindResource("Site R");
            string siteSw = (string)Application.Current.FindResource("Site Sw");
            string sideL = (string)Application.Current.FindResource("Side L");
            string sideR = (string)Application.Current.FindResource("Side R");
            string sideS = "";
            string speakerAll = "";
            string speakerL = (string)Application.Current.FindResource("Speak L");
            string speakerMl = (string)Application.Current.FindResource("Speak Ml");
            string speakerM = (string)Application.Current.FindResource("Speak M");
            string speakerMh = (string)Application.Current.FindResource("Speak Mh");
            string speakerH = (string)Application.Current.FindResource("Speak H");
            string speakerOff = (string)Application.Current.FindResource("Speak Off");

            // Parts are appended in the order site, then side, then speaker. A code with no
            // matching case adds nothing.
            switch (site)
            {
                case ESite.SITE_F: str += siteF; break;
                case ESite.SITE_C: str += siteC; break;
                case ESite.SITE_R: str += siteR; break;
                case ESite.SITE_SW: str += siteSw; break;
            }
            switch (side)
            {
                case ESide.SIDE_L: str += sideL; break;
                case ESide.SIDE_R: str += sideR; break;
                case ESide.SIDE_S: str += sideS; break;
            }
            switch (speaker)
            {
                case ESpeaker.SPEAKER_ALL: str += speakerAll; break;
                // Speaker parts get a leading dash, so SITE_F, SIDE_L and SPEAKER_H yield the site
                // F label, the side L label, a dash and the speaker H label, joined with no
                // spaces.
                case ESpeaker.SPEAKER_L: str += "-" + speakerL; break;
                case ESpeaker.SPEAKER_ML: str += "-" + speakerMl; break;
                case ESpeaker.SPEAKER_M: str += "-" + speakerM; break;
                case ESpeaker.SPEAKER_MH: str += "-" + speakerMh; break;
                case ESpeaker.SPEAKER_H: str += "-" + speakerH; break;
                // SPEAKER_OFF replaces the whole string instead of appending to it, so an off
                // channel shows only the off label whatever its site and side.
                case ESpeaker.SPEAKER_OFF: str = speakerOff; break;
            }
            return str;
        }

        /// <summary>
        /// This static form suits callers that have the channel index and codes but no struct. As
        /// in the instance version, ch is zero-based.
        /// </summary>
        public static string GetMakeName(int io, int ch, ESite site, ESide side, ESpeaker speaker)
        {
            if (io == 0)
            {
                return MakeName(site, side, speaker);
            }
            else
            {
                return "输入通道" + (ch + 1);
            }
        }

        public void OnStream(ByteStream bs, bool write)
        {
            if (write)
            {
                bs.Put(Site);
                bs.Put(Side);
                bs.Put(Speaker);
            }
            else
            {
                Site = bs.Get(Site);
                Side = bs.Get(Side);
                Speaker = bs.Get(Speaker);
            }
        }

        public override string ToString()
        {
            return "{Chn:" + _chn + ",Site:" + Site + ",Side:" + Side + ",Speaker:" + Speaker + ",}";
        }

        public void OnDataCheck()
        {
        }
    }
}
