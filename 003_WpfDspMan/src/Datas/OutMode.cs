/*
 * Read-only grouping of an output's ESite, ESide and ESpeaker values, set once through the
 * constructor.
 */
using WpfDspMan.Types;

namespace WpfDspMan.Datas
{
    public class OutMode
    {
        public readonly ESite Site;
        public readonly ESide Side;
        public readonly ESpeaker Speak;

        public OutMode(ESite site, ESide side, ESpeaker speak)
        {
            Site = site; Side = side; Speak = speak;
        }
    }
}
