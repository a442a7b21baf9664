using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WpfDspMan.Types;

namespace WpfDspMan.Views
{
    /// <summary>
    /// The room the delay tiles are laid out in. Each output channel gets one DspDelayItem; tiles
    /// that share a place are numbered within it, and each tile places itself on this canvas.
    /// </summary>
    public class DspDelayMain : Canvas
    {
        public delegate void DelayMainEvent(DspDelayMain thiz, DspDelayItem item, int ch, double delay);

        public event DelayMainEvent OnDelayHandle;

        private readonly List<DspDelayItem> _items = new List<DspDelayItem>();

        private EDelayUnit _unit = EDelayUnit.UNIT_MS;

        private EWorkMode _mode = EWorkMode.GRAPHIC;

        public EDelayUnit Unit
        {
            get { return _unit; }
            set
            {
                _unit = value;
                foreach (var item in _items)
                    item.Unit = value;
            }
        }

        public EWorkMode Mode
        {
            get { return _mode; }
            set
            {
                _mode = value;
                foreach (var item in _items)
                    item.Mode = value;
            }
        }

        public DspDelayMain()
        {
            SizeChanged += (s, e) => DoResize();
        }

        public void Clear()
        {
            _items.Clear();
            Children.Clear();
        }

        public void SetValue(int ch, ESite site, ESide side, ESpeaker spk, double delay)
        {
            var item = new DspDelayItem();
            item.SetValue(0, ch, site, side, spk, delay);
            item.Unit = Unit;
            item.Mode = Mode;
            item.OnDelayItemHandle += Item_OnDelayItemHandle;
            _items.Add(item);
            Children.Add(item);
        }

        public void UpdateDelayUnit(EDelayUnit unit)
        {
            Unit = unit;
        }

        /// <summary>
        /// Numbers the tiles of each place from 1 and lays them all out in the current size.
        /// </summary>
        public void DoResize()
        {
            var r = new Rect(0, 0, ActualWidth, ActualHeight);
            foreach (var place in _items.GroupBy(e => e.GetPlace()))
            {
                int index = 0;
                foreach (var item in place)
                {
                    item.Index = ++index;
                    item.Count = place.Count();
                    item.Resize(r);
                }
            }
        }

        private void Item_OnDelayItemHandle(DspDelayItem item, int ch, double delay)
        {
            OnDelayHandle?.Invoke(this, item, ch, delay);
        }
    }
}
