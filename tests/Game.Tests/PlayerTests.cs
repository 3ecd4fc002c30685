using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
    /// <summary>Starts the player's own scene setup on a fresh save folder, as `dotnet run --project stubs/Player` does.</summary>
    public static class PlayerRun
    {
        public static string Start(string language = "English")
        {
            string dir = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PLAYER_PREFS_DIR", dir);
            Environment.SetEnvironmentVariable("GAME_SYSTEM_LANGUAGE", language);
            Program.Boot();
            // the tests' runs repeat: one fixed seed for the draws (loot, AI choices)
            UnityEngine.Random.InitState(0);
            return dir;
        }

        /// <summary>Starts again on the same save folder, as a second launch of the game.</summary>
        public static void Restart(string dir)
        {
            Environment.SetEnvironmentVariable("PLAYER_PREFS_DIR", dir);
            Program.Boot();
            UnityEngine.Random.InitState(0);
        }
    }

    [Collection("engine")]
    public class BootTests
    {
        [Fact]
        public void SplashShowsLogoAfterOneSecondThenAsksForSplashScene()
        {
            PlayerRun.Start();
            string o = Program.Run("wait 4");
            int logo = o.IndexOf("+ shown Logo");
            int load = o.IndexOf("LoadScene SplashScene");
            Assert.True(logo >= 0 && load > logo, o);
            Assert.StartsWith("[1.0", o.Substring(o.LastIndexOf('\n', logo) + 1));
            Assert.StartsWith("[3.5", o.Substring(o.LastIndexOf('\n', load) + 1));
        }
    }
}
