/*
 * Moves a hero image between its main-menu spot and the upgrade panel and swaps it with its
 * toggle. On the upgrade panel the image shows and the toggle hides; on the main menu it is the
 * reverse. The tweened moves use DOTween, while the Immediate variants kill any running tweens and
 * snap into place.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.UI;

public class HeroImage : MonoBehaviour {
	public SkeletonGraphic heroAnimation;
	public Toggle toggleHero;

	public Vector3 localPositionOnHeroPanel;
	private Vector3 localPositionOnMainMenu;

	private string _animAction = "action";
	private string _animIdle = "idle";

	void Awake()
	{
		// The scene position at Awake becomes the main-menu home that later moves return to.
		localPositionOnMainMenu = transform.localPosition;
	}

	public void MoveToPanelUpgrade(float moveTime)
	{
		toggleHero.gameObject.SetActive (false);
		gameObject.SetActive (true);

		transform.DOKill ();
		transform.DOLocalMove (localPositionOnHeroPanel, moveTime).SetEase (Ease.InOutSine);
		transform.DOScale (1.3f, moveTime);
	}

	public void MoveToPanelUpgradeImmediate()
	{
		transform.DOKill ();
		toggleHero.isOn = true;
		toggleHero.gameObject.SetActive (false);
		gameObject.SetActive (true);

		transform.localPosition = localPositionOnHeroPanel;
		transform.localScale = Vector3.one * 1.3f;
		heroAnimation.AnimationState.SetAnimation (0, _animAction, false);
		heroAnimation.AnimationState.AddAnimation (0, _animIdle,true, 0);
	}

	public void MoveToPanelMainMenu(float moveTime, float delay = 0)
	{
		transform.DOKill ();
		transform.DOScale (1f, moveTime).SetDelay(delay);
		// The image and the toggle swap only when the move finishes, so the image stays visible
		// during the slide back.
		transform.DOLocalMove (localPositionOnMainMenu, moveTime).SetDelay(delay).SetEase (Ease.InOutSine).OnComplete (()=> {
			toggleHero.gameObject.SetActive (true);
			gameObject.SetActive (false);
		});
	}

	public void MoveToMainMenuImmediate()
	{
		transform.DOKill ();
		toggleHero.isOn = false;
		toggleHero.gameObject.SetActive (true);
		gameObject.SetActive (false);

		transform.localPosition = localPositionOnMainMenu;
		transform.localScale = Vector3.one;
	}

	public void RefreshInfo()
	{
		// Switching the toggle off and then on makes it fire its change listeners again,
		// refreshing whatever they update.
		toggleHero.isOn = false;
		toggleHero.isOn = true;
	}

	public void PlayAnim()
	{
		heroAnimation.AnimationState.SetAnimation (0, _animAction, false);
		heroAnimation.AnimationState.AddAnimation (0, _animIdle,true, 0);
	}
}
