using Xunit;

namespace Tests
{
	public class LobbyTests
	{
		[Fact]
		public void LoginShowsBalanceLevelAndXp()
		{
			using (var w = new World(coins: 123456, level: 3))
			{
				w.Run("wait 1");
				Assert.Equal("123,456", World.Text("displayCoins"));
				Assert.Equal("3", World.Text("displayLvl"));
				Assert.False(World.Showing("panel"));
			}
		}

		[Fact]
		public void WithTheServerDownTheNoConnectionMessageShows()
		{
			using (var w = new World(serverUp: false))
			{
				w.Run("wait 1");
				Assert.Equal("Server not \\navailable", World.Text("messageText").Replace("\n", "\\n"));
				Assert.True(World.Showing("Lobby"));
			}
		}
	}
}
