using Xunit;

namespace ShatteredFuture.Tests
{
    [Collection("Game")]
    public class SmokeTests
    {
        private readonly GameFixture game;

        public SmokeTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void EngineStarts()
        {
            game.Run(() => Assert.NotNull(game.Engine.GameContentManager));
        }
    }
}
