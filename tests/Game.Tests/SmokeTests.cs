using UnityEngine;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void PlayReachesAFullBoard()
    {
        Harness.Play();
        Assert.Equal("Game", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Empty(Harness.Exceptions);
    }
}
