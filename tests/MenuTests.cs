/*
 * Drives the menu scene by typed commands to check the carousels, locked toys, toy actions,
 * closing a toy, the link and the back button. Start clears and seeds PlayerPrefs, while Restart
 * reloads and keeps them, so a test checks that something was stored by calling Restart after the
 * action.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest {

	// The one child of a carousel that shows.
	static int Chosen (string child) {
		// Single throws unless exactly one of child0 to child2 is shown, so a carousel showing
		// none or two fails here.
		return Enumerable.Range (0, 3).Single (i => Shown (child + i));
	}

	[Fact]
	public void CarouselsWrapBothWaysAndPlayOpensTheChosenToyOnTheChosenBackground () {
		Start ("menu");
		// Both carousels start at 0: left wraps from 0 to 2, then two rights go to 0 and then 1.
		Do ("click BackgroundLeft");
		Assert.Equal (2, Chosen ("Background"));
		Do ("click BackgroundRight", "click BackgroundRight");
		Assert.Equal (1, Chosen ("Background"));
		// Three rights go 1, 2 and back to 0, then two lefts go 2 and then 1, so Play opens Toy1.
		Do ("click ToyRight", "click ToyRight", "click ToyRight");
		Assert.Equal (0, Chosen ("ToyPreview"));
		Do ("click ToyLeft", "click ToyLeft");
		Assert.Equal (1, Chosen ("ToyPreview"));

		Do ("click Play");
		Assert.False (Shown ("Menu"));
		Assert.True (Shown ("Toy1"));
		Assert.Equal ("background1", Get<UITexture> ("Ground").mainTexture.name);
	}

	[Fact]
	public void ALockedToyOpensOnlyOnceAVideoUnlocksItForGood () {
		Start ("menu");
		// Left from 0 wraps to the third toy, which is locked, so Play shows Lock and leaves the
		// menu up.
		Do ("click ToyLeft", "click Play");
		Assert.True (Shown ("Lock"));
		Assert.True (Shown ("Menu"));
		Do ("click Unlock", "click Yes");
		Assert.False (Shown ("Lock"));

		// Restart keeps PlayerPrefs, so the unlock has to be stored there to outlast the reload.
		Restart ("menu");
		Do ("click ToyLeft");
		Assert.False (Shown ("Lock"));
		Do ("click Play");
		Assert.True (Shown ("Toy2"));
	}

	[Fact]
	public void ToyActionsPlayWithCooldownToggleLoopAndScrollWhileEveryButtonIsHeld () {
		// The shopitem_2 pref lets the third toy open later in this test with no unlock step.
		Start ("menu", ("shopitem_2", 1));
		Do ("click Play", "click Action1", "click Action1");
		// Split pieces minus one counts occurrences: two quick clicks vibrate once, because the
		// second click falls within the cooldown.
		Assert.Equal (1, Said ().Split ("Vibrate").Length - 1);
		Do ("wait 1.1", "click Action1");
		Assert.Contains ("Sound: toy0Action1", Said ());
		Do ("wait 2", "click Action1", "click Action1");
		Assert.Equal (1, Said ().Split ("Vibrate").Length - 1);

		// One press button held alone doesn't scroll, because both have to be held.
		Do ("press PressA", "wait 0.2");
		Assert.Equal (0, GroundY ());
		Do ("press PressB", "click Speed3", "wait 0.2");
		Assert.Equal (1.3f, Loop ("toy0Action2").pitch);
		float ground = GroundY ();
		Assert.True (ground > 0);
		Do ("release PressA", "wait 0.2");
		Assert.Null (Loop ("toy0Action2"));
		// After release the loop stops, but the ground still ends 0.3 * 3 / 60 = 0.015 past the
		// earlier reading, to three decimals.
		Assert.Equal (ground + 0.3f * 3 / 60, GroundY (), 3);

		// Action1 on Toy1 toggles a loop and an animation, and a second click stops both and sets
		// the sprite back to lights0.
		Do ("click Close", "click ToyRight", "click Play", "click Action1", "wait 0.2");
		Assert.NotNull (Loop ("toy1Action1"));
		Assert.NotEqual ("lights0", Sprite ("Animation"));
		Do ("click Action1");
		Assert.Null (Loop ("toy1Action1"));
		Assert.Equal ("lights0", Sprite ("Animation"));

		// The third toy starts its Action2 loop once and scrolls on opening, with nothing pressed.
		Do ("click Close", "click ToyRight", "click Play", "wait 0.5");
		Assert.Equal (1, Said ().Split ("Loop started: toy2Action2").Length - 1);
		Assert.NotNull (Loop ("toy2Action2"));
		Assert.True (GroundY () > 0);
	}

	[Fact]
	public void ClosingAToyShowsAnInterstitialAndResetsIt () {
		Start ("menu");
		// Close has to reset the speed and held buttons, so on reopening the ground is at 0 and
		// the pitch is 1.1, not what Speed2 set.
		Do ("click Play", "press PressA", "press PressB", "click Speed2", "wait 0.2");
		Do ("click Close");
		Assert.Contains ("Interstitial ad shown", Said ());
		Assert.True (Shown ("Menu"));
		Assert.Null (Loop ("toy0Action2"));

		Do ("click Play");
		Assert.Equal (0, GroundY ());
		Assert.Null (Loop ("toy0Action2"));
		Do ("press PressA", "press PressB");
		Assert.Equal (1.1f, Loop ("toy0Action2").pitch);

		// An auto-scroll toy starts its loop again when it reopens, though its buttons were reset.
		Get<Item> ("Toy0").groundAutoScroll = true;
		Do ("click Close", "click Play");
		Assert.NotNull (Loop ("toy0Action2"));
	}

	[Fact]
	public void TheLinkOpensItsAddress () {
		Start ("menu");
		Do ("click Link");
		Assert.Contains ("Opened URL https://example.com/more-games", Said ());
	}

	[Fact]
	public void BackGoesFromTheRunnerToTheMenuKeepingOneSettingsThenQuits () {
		Start ("runner");
		Do ("back");
		// Back loads level 0 with exactly one active Settings, and a second back quits.
		Assert.Equal (0, Application.loadedLevel);
		Assert.True (Shown ("Menu"));
		Assert.Single (Engine.Active ().OfType<Settings> ());
		Do ("back");
		Assert.Contains ("Application quit", Said ());
	}
}
