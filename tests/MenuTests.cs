using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest {

	// The one child of a carousel that shows.
	static int Chosen (string child) {
		return Enumerable.Range (0, 3).Single (i => Shown (child + i));
	}

	[Fact]
	public void CarouselsWrapBothWaysAndPlayOpensTheChosenToyOnTheChosenBackground () {
		Start ("menu");
		Do ("click BackgroundLeft");
		Assert.Equal (2, Chosen ("Background"));
		Do ("click BackgroundRight", "click BackgroundRight");
		Assert.Equal (1, Chosen ("Background"));
		Do ("click ToyRight", "click ToyRight", "click ToyRight");
		Assert.Equal (0, Chosen ("ToyPreview"));
		Do ("click ToyLeft", "click ToyLeft");
		Assert.Equal (1, Chosen ("ToyPreview"));

		Do ("click Play");
		Assert.False (Shown ("Menu"));
		Assert.True (Shown ("Toy1"));
		Assert.Equal ("background1", Get<UITexture> ("Ground").mainTexture.name);
	}
}
