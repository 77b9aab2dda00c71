/*
 * Drives the cinematic components frame by frame and checks their effects. The intro collider
 * plays its music and loads its next scene, and a double tap skips it. The camera fits a wide
 * width to the screen, and subtitles fade in turn. Timed actions act after their delay, and the
 * ending manager picks the ending for the character played.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CinematicTests : SceneTest
{
	static T Add<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	/// <summary>
	/// introFromSplash chooses where the intro goes: WelcomeScene when true, KingOfTheTowerScene
	/// when false. The flag is set before the first frame so the collider sees it.
	/// </summary>
	static CinematicCollider StartIntro(bool fromSplash)
	{
		StartManagers();
		MenuManager.getInstance().introFromSplash = fromSplash;
		CinematicCollider collider = Add<CinematicCollider>("Collider");
		collider.musicType = SoundManager.MusicType.IntroCinematic;
		collider.totalDuration = 2f;
		Host.Frame();
		return collider;
	}

	[Fact]
	public void TheIntroPlaysItsMusicAndLeavesAfterItsDuration()
	{
		StartIntro(true);
		Assert.Equal(SoundManager.MusicType.IntroCinematic, SoundManager.instance.currentMusic);
		// totalDuration is 2, so at 1.9 s no level has loaded yet; 0.2 s more crosses the end.
		// loadedLevelName stays empty until something loads.
		Host.Run(1.9f);
		Assert.Equal(string.Empty, Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal("WelcomeScene", Application.loadedLevelName);

		Host.Reset();
		StartIntro(false);
		Host.Run(2.2f);
		Assert.Equal("KingOfTheTowerScene", Application.loadedLevelName);
		// Leaving the intro toward the tower sets introFromSplash back to true.
		Assert.True(MenuManager.getInstance().introFromSplash);
	}

	[Fact]
	public void OnlyADoubleTapSkipsTheIntro()
	{
		CinematicCollider collider = StartIntro(false);
		collider.SendMessage("OnCollider");
		// Two taps 0.5 s apart do not skip: the state stays MainMenuScene. A tap one frame after
		// the second one does.
		Host.Run(0.5f);
		collider.SendMessage("OnCollider");
		Assert.Equal(MenuManager.EMenuState.MainMenuScene, MenuManager.getInstance().menuState);
		Host.Frame();
		collider.SendMessage("OnCollider");
		Assert.Equal(MenuManager.EMenuState.KingOfTheTowerScene, MenuManager.getInstance().menuState);
	}

	[Fact]
	public void TheCameraKeepsTheWideWidthInViewOnANarrowerScreen()
	{
		Screen.width = 1024;
		Screen.height = 768;
		Camera camera = Add<Camera>("Main Camera");
		camera.tag = "MainCamera";
		camera.gameObject.AddComponent<CinematicCamera>();
		Host.Frame();
		// Size 5 keeps a 16:9 width. On 1024x768 (4:3) it must grow to 5 * (16/9) / (4/3) = 5 *
		// 1.333 = 6.667 for the same width to fit.
		Assert.Equal(5f * 16f / 9f / (4f / 3f), camera.orthographicSize, 3);
	}

	[Fact]
	public void SubtitlesFadeInShowAndFadeOutInTurn()
	{
		StartManagers();
		Application.systemLanguage = SystemLanguage.French;
		UILabel label = Add<UILabel>("Subtitle");
		CinematicLabel subtitles = label.gameObject.AddComponent<CinematicLabel>();
		subtitles.screen = "intro";
		subtitles.category = "subtitles";
		Host.Frame();
		Assert.Equal("The tower rises over the city.", label.text);
		// Timings traced here are as follows. The label is partly faded at 1.1 s and full by 2.1
		// s. It is fading again at 3.9 s, and by 4.2 s the second line shows. That line is full at
		// 6.2 s and gone at 8.2 s.
		Assert.Equal(0f, label.alpha);
		Host.Run(1.1f);
		Assert.InRange(label.alpha, 0.01f, 0.99f);
		Host.Run(1f);
		Assert.Equal(1f, label.alpha);
		Host.Run(1.8f);
		Assert.InRange(label.alpha, 0.01f, 0.99f);
		Host.Run(0.3f);
		Assert.Equal("Only the strongest reach the top.", label.text);
		Host.Run(2f);
		Assert.Equal(1f, label.alpha);
		Host.Run(2f);
		Assert.Equal(0f, label.alpha);

		Host.Reset();
		StartManagers();
		// A CinematicLabel with no screen and no category set is gone within two frames.
		Add<UILabel>("Subtitle").gameObject.AddComponent<CinematicLabel>();
		Host.Frame();
		Host.Frame();
		Assert.Null(Object.FindObjectOfType(typeof(CinematicLabel)));
	}

	[Fact]
	public void ActionsRunAfterTheirDelayForTheirDuration()
	{
		CinematicActionActive active = Add<CinematicActionActive>("Active");
		GameObject child = new GameObject("Child");
		GameObject grandChild = new GameObject("GrandChild");
		child.transform.parent = active.transform;
		grandChild.transform.parent = child.transform;
		child.SetActive(false);
		grandChild.SetActive(false);
		// The grandchild is left off because only direct children get toggled: it is still off at
		// 0.7 s, when its parent is on.
		active.delay = 0.5f;

		// This action switches its children on while it runs. At its end it turns both the leaf
		// and its own object off.
		CinematicActionActiveChild subtree = Add<CinematicActionActiveChild>("Subtree");
		GameObject leaf = new GameObject("Leaf");
		leaf.transform.parent = subtree.transform;
		leaf.SetActive(false);

		CinematicActionColor color = Add<CinematicActionColor>("Color");
		tk2dSprite sprite = color.gameObject.AddComponent<tk2dSprite>();
		color.colorTo = new Color(1, 0, 0, 0.5f);

		CinematicActionMove move = Add<CinematicActionMove>("Move");
		move.vectorParam = new Vector3(3, 2, 0);
		CinematicActionRotate rotate = Add<CinematicActionRotate>("Rotate");
		rotate.vectorParam = new Vector3(0, 0, 90);
		CinematicActionScale scale = Add<CinematicActionScale>("Scale");
		scale.vectorParam = new Vector3(2, 2, 1);
		CinematicActionVisible visible = Add<CinematicActionVisible>("Visible");
		Renderer renderer = visible.gameObject.AddComponent<Renderer>();
		renderer.enabled = false;

		// Trace: at 0.3 s only Active, still in its 0.5 s delay, has not acted. By 1.2 s the
		// actions without a delay have ended at their targets. By 1.7 s Active has ended too, and
		// its child is off again while its own object stays on.
		Host.Run(0.3f);
		Assert.False(child.activeSelf);
		Assert.True(leaf.activeSelf);
		Assert.True(renderer.enabled);
		Host.Run(0.4f);
		Assert.True(child.activeSelf);
		Assert.False(grandChild.activeSelf);
		Host.Run(0.5f);
		Assert.Equal(new Color(1, 0, 0, 0.5f), sprite.color);
		Assert.Equal(new Vector3(3, 2, 0), move.transform.position);
		Assert.Equal(new Vector3(0, 0, 90), rotate.transform.localEulerAngles);
		Assert.Equal(new Vector3(2, 2, 1), scale.transform.localScale);
		Assert.False(leaf.activeSelf);
		Assert.False(subtree.gameObject.activeSelf);
		Assert.False(renderer.enabled);
		Host.Run(0.5f);
		Assert.False(child.activeSelf);
		Assert.True(active.gameObject.activeSelf);
	}

	[Fact]
	public void TheEndingIsTheOneOfTheCharacterEffectivelyPlayed()
	{
		string[] names = { "parker", "dolph", "gina", "sammo", "generic" };
		// gina has an ending of her own and splinter has none, so splinter gets the generic one.
		// With no current game, testCharacterName (sammo) decides.
		foreach (string played in new[] { "gina", "splinter", null })
		{
			Host.Reset();
			CinematicEndingManager manager = Add<CinematicEndingManager>("Ending");
			GameObject[] endings = names.Select(n => new GameObject(n)).ToArray();
			endings.ToList().ForEach(e => e.SetActive(false));
			manager.parkerEnding = endings[0];
			manager.dolphEnding = endings[1];
			manager.ginaEnding = endings[2];
			manager.sammoEnding = endings[3];
			manager.genericEnding = endings[4];
			manager.testCharacterName = "sammo";
			MenuManager.getInstance().currentMenuGame = played == null ? null : new MenuGame(played, MenuGame.EMenuGameMode.Solo);
			Host.Frame();
			string shown = string.Join(",", endings.Where(e => e.activeSelf).Select(e => e.name));
			Assert.Equal(played == "gina" ? "gina" : played == null ? "sammo" : "generic", shown);
		}
	}
}
