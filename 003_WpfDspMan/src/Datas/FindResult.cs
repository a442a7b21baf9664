/*
 * Plain holder of three integer positions, head, end and length, with no logic.
 */
namespace WpfDspMan.Datas {
	public class FindResult {
		public int PosHead;
		public int PosEnd;
		public int PosLen;
	}
}
