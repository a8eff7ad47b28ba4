using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void KidsBootOpensTheStartScreen()
        {
            Play.Start("kids");
            Assert.Equal("start", Play.Scene);
            Assert.Empty(Engine.Errors);
        }
    }
}
