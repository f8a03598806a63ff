/*
 * Starts a run, waits one second, then calls GameManager.CheckCode directly: two codes pass, one
 * fails, and a four-character code throws.
 */
using Xunit;

namespace Tests
{
	public class StartUpTests
	{
		[Fact]
		public void SecretCodeRuleAcceptsOnlyGroupSumsOf91Mod97()
		{
			var play = new Play();
			play.Run("wait 1");
			GameManager gm = GameManager.instance;
			Assert.True(gm.CheckCode("0091000000000000"));
			Assert.True(gm.CheckCode("1234567890123408"));
			Assert.False(gm.CheckCode("0092000000000000"));
			Assert.ThrowsAny<System.Exception>(() => gm.CheckCode("0091"));
		}
	}
}
