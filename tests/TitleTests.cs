using UnityEngine;
using Xunit;

// Jobs 1 to 6: the splash and the title screen.
public class TitleTests : Run
{
	[Fact]
	public void SplashOpensTitleByItselfAndReturnSkipsItSooner ()
	{
		Host.Begin ();
		Assert.DoesNotContain ("Title", Printed ("frames 90"));
		Assert.Contains ("Loaded scene 1 Title", Printed ("frames 20"));

		Host.Begin ();
		Assert.Contains ("Loaded scene 1 Title", Printed ("key Return"));
		Assert.Equal ("Title", Application.loadedLevelName);
	}
}
