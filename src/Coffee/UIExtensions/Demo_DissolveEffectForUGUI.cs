using UnityEngine;

namespace Coffee.UIExtensions
{
	public class Demo_DissolveEffectForUGUI : MonoBehaviour
	{
		//################################
		// Public Members.
		//################################
		/// <summary>
		/// Scale the time.
		/// </summary>
		/// <param name="scale">Scale.</param>
		public void SetTimeScale(float scale)
		{
			// Time.timeScale is global, so this changes scaled time everywhere. 0 pauses, 1 is
			// normal speed.
			Time.timeScale = scale;
		}
	}
}
