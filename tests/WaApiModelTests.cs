/*
 * Checks the Wa.Api models without a browser. AesUtil must give back plain and non-ASCII text
 * after a round trip, and must return null for empty input. VersionModel and LastModel must bind
 * the version feeds, including their per-platform download lists.
 */
using Newtonsoft.Json;
using Wa.Api;
using Xunit;

namespace BackEnd.Tests;

public class WaApiModelTests
{
    [Fact]
    public void AesUtil_DecryptGivesBackWhatEncryptGot()
    {
        var aes = new AesUtil();
        foreach (var text in new[] { "machine-code-123", "你好，WhatsApp ✓" })
        {
            var encrypted = aes.Encrypt(text);
            // The cipher text has to differ from the input, so encryption that leaves the text
            // unchanged cannot pass.
            Assert.NotEqual(text, encrypted);
            Assert.Equal(text, aes.Decrypt(encrypted));
        }
        // Empty input gives null in both directions, not an empty string.
        Assert.Null(aes.Encrypt(""));
        Assert.Null(aes.Decrypt(""));
    }

    /// <summary>
    /// One downloads object, with a single-entry platform list under each of its two keys, used by
    /// both feed tests.
    /// </summary>
    private const string Downloads =
        "{\"chrome\":[{\"platform\":\"linux64\",\"url\":\"https://example.test/chrome-linux64.zip\"}]," +
        "\"chromedriver\":[{\"platform\":\"win64\",\"url\":\"https://example.test/chromedriver-win64.zip\"}]}";

    [Fact]
    public void VersionModel_ReadsTheKnownGoodVersionsFeed()
    {
        // The feed's keys are lowercase while the properties are PascalCase; Json.NET matches
        // names without regard to case.
        var feed = JsonConvert.DeserializeObject<VersionModel>(
            "{\"timestamp\":\"2026-12-01T00:00:00Z\",\"versions\":[{\"version\":\"156.0.8078.149\",\"revision\":\"1500000\",\"downloads\":" + Downloads + "}]}");

        var version = Assert.Single(feed.Versions);
        Assert.Equal("156.0.8078.149", version.Version);
        // Revision stays a string, as the feed quotes it.
        Assert.Equal("1500000", version.Revision);
        Assert.Equal("linux64", version.Downloads.Chrome[0].Platform);
        Assert.Equal("https://example.test/chromedriver-win64.zip", version.Downloads.Chromedriver[0].Url);
    }

    [Fact]
    public void LastModel_ReadsTheStableChannelOfTheLastGoodVersionsFeed()
    {
        // Here channels is an object keyed by channel name rather than a list, and only Stable is
        // read.
        var feed = JsonConvert.DeserializeObject<LastModel>(
            "{\"timestamp\":\"2026-12-01T00:00:00Z\",\"channels\":{\"Stable\":{\"channel\":\"Stable\",\"version\":\"156.0.8078.149\",\"revision\":\"1500000\",\"downloads\":" + Downloads + "}}}");

        var stable = feed.Channels.Stable;
        Assert.Equal("Stable", stable.Channel);
        Assert.Equal("156.0.8078.149", stable.Version);
        Assert.Equal("1500000", stable.Revision);
        Assert.Equal("win64", stable.Downloads.Chromedriver[0].Platform);
    }
}
