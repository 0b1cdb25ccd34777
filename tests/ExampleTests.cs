using Xunit;
using static HostRun;

// Jobs: the three Playback examples (five frames at 5 FPS, one a step of 0.2 s).
public class ExampleTests
{
    [Fact]
    public void TextureMode_DrawsTheFrame_PlayAndPause()
    {
        var o = Run("show\nclick Play\nwait 0.2\nclick Pause\nshow\nwait 1\nshow\nclick Pause\nwait 0.4\nshow", 1, null, "texture").Out;
        var s = o.Split("Example [");
        Assert.Contains("Texture: frame_0\n", s[1]);
        Assert.Contains("Texture: frame_1\n", s[2]);
        Assert.Contains("Texture: frame_1\n", s[3]);
        Assert.Contains("Texture: frame_3\n", s[4]);
    }

    [Fact]
    public void MaterialMode_PlayPauseAndLoop()
    {
        // Without the loop the five frames stop at the last; with it they wrap around.
        var o = Run("click Play\nwait 2\nshow\nclick Loop\nclick Play\nwait 2.4\nclick Pause\nshow\nwait 1\nshow", 1, null, "material").Out;
        var s = o.Split("Example [");
        Assert.StartsWith("frame_4]\nButton: Play\nButton: Pause\nToggle: Loop = False", s[1]);
        Assert.StartsWith("frame_2]", s[2]);
        Assert.Contains("Toggle: Loop = True", s[2]);
        Assert.StartsWith("frame_2]", s[3]);
    }

    [Fact]
    public void AudioExample_FpsSliderFrom05To60()
    {
        var o = Run("show\nslide 100\nshow\nslide 0\nshow\nslide 12.5\nshow", 1, null, "audio").Out;
        Assert.Contains("Box: Try changing the FPS!\nSlider: 5 (0.5..60)", o);
        Assert.Contains("Slider: 60 (0.5..60)", o);
        Assert.Contains("Slider: 0.5 (0.5..60)", o);
        Assert.Contains("Slider: 12.5 (0.5..60)", o);
    }
}
