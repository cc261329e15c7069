/*
 * Tests PresetManager's save and load round trip and how create copies an overlay's parameters
 * with or without the image filename. It also checks how create turns saveMinimizeFlag into the
 * preset's flag, how minimizeOnLoad weighs the user's preference against that flag, and when an
 * overlay's image counts as missing. Presets go to temporary files that are deleted at the end of
 * each test.
 */
using System.IO;
using ImageOverlayUtility.src;
using ImageOverlayUtility.src.AppLogic;
using Newtonsoft.Json;
using Xunit;

namespace ImageOverlayUtility.Tests
{
    public class PresetManagerTests
    {
        private static ImageOverlayParameters overlay()
        {
            // Most fields get values other than their defaults, and the filename contains a space,
            // so a field that save or load drops or alters changes the JSON compared later.
            return new ImageOverlayParameters
            {
                locationX = 10, locationY = 20, width = 300, height = 200,
                clickThru = true, flipX = true, flipY = false, edgeDetection = true, grayscale = false, invert = true,
                opacity = 60, rotation = 90, scale = 150,
                sizingType = ImageOverlayParameters.SizingType.StretchFill,
                imageFilename = Path.Combine(Path.GetTempPath(), "overlay picture.png")
            };
        }

        private static Preset saveAndLoad(Preset preset)
        {
            // GetTempFileName creates an empty file, which save has to overwrite.
            string filename = Path.GetTempFileName();
            PresetManager.save(preset, filename);
            Preset loaded = PresetManager.load(filename);
            File.Delete(filename);
            return loaded;
        }

        [Fact]
        public void SavedPresetLoadsBackWithTheParameters()
        {
            ImageOverlayParameters parameters = overlay();

            Preset loaded = saveAndLoad(PresetManager.create(parameters, true, 0));

            // Comparing the serialized JSON checks every field Json.NET serializes in a single
            // assertion.
            Assert.Equal(JsonConvert.SerializeObject(parameters), JsonConvert.SerializeObject(loaded.imageOverlays[0]));
            // The loaded programVersion must equal the version of the assembly that holds Preset.
            Assert.Equal(typeof(Preset).Assembly.GetName().Version.ToString(), loaded.programVersion);
        }

        [Fact]
        public void WithoutSaveImageFilenameThePresetHoldsNoImageButTheOverlayKeepsIt()
        {
            ImageOverlayParameters parameters = overlay();
            string filename = Path.GetTempFileName();

            PresetManager.save(PresetManager.create(parameters, false, 0), filename);

            // The image name must not appear anywhere in the file, and it loads back as null.
            Assert.DoesNotContain("overlay picture.png", File.ReadAllText(filename));
            Assert.Null(PresetManager.load(filename).imageOverlays[0].imageFilename);
            // Only the preset loses the filename; the caller's parameters keep theirs.
            Assert.NotNull(parameters.imageFilename);
            File.Delete(filename);
        }

        /// <summary>
        /// saveMinimizeFlag 0 leaves the preset's flag null, 1 gives Yes and 2 gives ToTray.
        /// </summary>
        [Theory]
        [InlineData(0, null)]
        [InlineData(1, Preset.MinimizeControlBoxOnLoad.Yes)]
        [InlineData(2, Preset.MinimizeControlBoxOnLoad.ToTray)]
        public void SaveMinimizeFlagSettingGivesThePresetsFlag(int saveMinimizeFlag, Preset.MinimizeControlBoxOnLoad? expected)
        {
            Preset loaded = saveAndLoad(PresetManager.create(overlay(), true, saveMinimizeFlag));

            Assert.Equal(expected, loaded.minimizeControlBoxOnLoad);
        }

        /// <summary>
        /// Preference 0 gives No and preference 1 gives Yes whatever the preset says; preference 2
        /// follows the preset's flag, so ToTray stays ToTray and a null flag becomes No.
        /// </summary>
        [Theory]
        [InlineData(0, Preset.MinimizeControlBoxOnLoad.ToTray, Preset.MinimizeControlBoxOnLoad.No)]
        [InlineData(1, null, Preset.MinimizeControlBoxOnLoad.Yes)]
        [InlineData(2, Preset.MinimizeControlBoxOnLoad.ToTray, Preset.MinimizeControlBoxOnLoad.ToTray)]
        [InlineData(2, null, Preset.MinimizeControlBoxOnLoad.No)]
        public void MinimizePreferenceDecidesOverThePresetsFlag(int preference, Preset.MinimizeControlBoxOnLoad? presetFlag, Preset.MinimizeControlBoxOnLoad expected)
        {
            Preset preset = new Preset { minimizeControlBoxOnLoad = presetFlag };

            Assert.Equal(expected, PresetManager.minimizeOnLoad(preference, preset));
        }

        [Fact]
        public void OnlyAnImageNamedButNotOnDiskIsMissing()
        {
            // GetTempFileName creates the file, so this path exists on disk.
            string existing = Path.GetTempFileName();

            Assert.False(PresetManager.isImageMissing(new ImageOverlayParameters { imageFilename = existing }));
            Assert.True(PresetManager.isImageMissing(new ImageOverlayParameters { imageFilename = existing + ".gone" }));
            // An overlay with no filename counts as not missing, because no image is named.
            Assert.False(PresetManager.isImageMissing(new ImageOverlayParameters()));
            File.Delete(existing);
        }
    }
}
