// Unity UI 的简易替身，并非 Unity 本身：输入框与按钮只保存文字和点击事件
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : MonoBehaviour
	{
		/// <summary>
		/// Setting text here fires no change event, unlike Unity's InputField.
		/// </summary>
		public string text = string.Empty;
	}

	public class Button : MonoBehaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}
}
