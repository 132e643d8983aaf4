using UnityEngine;
using Xunit;

public class SmokeTests : EngineTest
{
    [Fact]
    public void BotDiesOfLethalDamage()
    {
        Load("game");
        var bot = Object.FindObjectOfType<Bot>();
        var health = bot.GetAbility<Health>();
        string died = null;
        health.Death += (h, source) => died = source;
        Assert.True(health.ApplyDamage(null, "bite", 1000f, true));
        Assert.Equal("bite", died);
        Assert.All(bot.abilities, a => Assert.False(a.active));
    }
}
