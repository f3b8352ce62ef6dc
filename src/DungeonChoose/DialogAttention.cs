/*
 * Attention dialog that shows a current count against its maximum, as in "3/50".
 */
namespace DungeonChoose
{
    using UnityEngine.UI;

    public class DialogAttention : Dialog
    {
        public Text countText;

        public void SetCount(int num, int max)
		{
			this.countText.text = string.Format("{0}/{1}", num, max);
		}
	}
}
