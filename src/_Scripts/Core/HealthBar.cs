/*
 * Shows health as an image fill that starts full; for example, 3 of 5 gives 0.6.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameScripts
{
	public class HealthBar : MonoBehaviour 
	{
		public Image imgHealthBar;

		void Start()
		{
			imgHealthBar.fillAmount = 1;
		}

		public void UpdateHealth(int currentHealth, int originHealth)
		{
			// The float cast prevents integer division, which would give 0 for every value below
			// full.
			imgHealthBar.fillAmount = (float) currentHealth / originHealth;
		}
	}
}
