/*
 * Checks that the SettingsHelper getters return the defaults declared for settings rather than
 * their current values, and that LoadFromSettings maps the stored sizingType 0, 1 and 2 to
 * ActualSize, AspectFill and StretchFill. Each test changes Settings.Default and then calls Reload
 * to discard its unsaved changes.
 */
using ImageOverlayUtility.Helpers;
using ImageOverlayUtility.Properties;
using ImageOverlayUtility.src;
using Xunit;

namespace ImageOverlayUtility.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void DeclaredDefaultsAreReadWhateverTheCurrentValues()
        {
            // Each value set here differs from the declared default the helper must return (5,
            // 0.1, true and .iou), so a helper that read current values would fail.
            Settings.Default.handlesSize = 9;
            Settings.Default.opacityKeyChangeAmount = 0.3;
            Settings.Default.allowOnlyOneInstance = false;
            Settings.Default.presetFileExtension = ".json";

            Assert.Equal(5, SettingsHelper.getDefaultSettingInt<int>(() => Settings.Default.handlesSize));
            Assert.Equal(0.1, SettingsHelper.getDefaultSettingDouble<double>(() => Settings.Default.opacityKeyChangeAmount));
            Assert.True(SettingsHelper.getDefaultSettingBool<bool>(() => Settings.Default.allowOnlyOneInstance));
            Assert.Equal(".iou", SettingsHelper.getDefaultSettingString<string>(() => Settings.Default.presetFileExtension));
            Settings.Default.Reload();
        }

        [Theory]
        [InlineData(0, ImageOverlayParameters.SizingType.ActualSize)]
        [InlineData(1, ImageOverlayParameters.SizingType.AspectFill)]
        [InlineData(2, ImageOverlayParameters.SizingType.StretchFill)]
        public void LoadFromSettingsMapsSizingType(int sizingType, ImageOverlayParameters.SizingType expected)
        {
            // Setting the stored integer before constructing the parameters means LoadFromSettings
            // reads this value.
            Settings.Default.sizingType = sizingType;
            var parameters = new ImageOverlayParameters();

            parameters.LoadFromSettings();

            Assert.Equal(expected, parameters.sizingType);
            Settings.Default.Reload();
        }
    }
}
