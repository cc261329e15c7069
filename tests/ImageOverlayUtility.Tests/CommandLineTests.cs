/*
 * Checks that command-line paths are made absolute against the current directory, that paths
 * joined with spaces parse back into the same paths, and that preset files are recognised by
 * extension, with .iou matched regardless of case and .json accepted as well.
 */
using System.IO;
using ImageOverlayUtility.Helpers;
using ImageOverlayUtility.src.AppLogic;
using Xunit;

namespace ImageOverlayUtility.Tests
{
    public class CommandLineTests
    {
        [Fact]
        public void RelativePathBecomesAbsoluteAndAbsolutePathIsKept()
        {
            string absolute = Path.Combine(Path.GetTempPath(), "picture.png");

            string[] qualified = CommandLineArguments.getFullyQualified(new[] { "picture.png", absolute });

            Assert.Equal(Path.Combine(Directory.GetCurrentDirectory(), "picture.png"), qualified[0]);
            Assert.Equal(absolute, qualified[1]);
        }

        [Fact]
        public void JoinedArgumentsSplitBackIntoPathsWithSpaces()
        {
            // The space in the folder name and the double space in the file name mean parse cannot
            // split on every space; parse is given the absolute paths that getFullyQualified
            // produces.
            string[] paths = CommandLineArguments.getFullyQualified(new[] { "My Pictures/a  b.png", "preset.iou" });

            Assert.Equal(paths, CommandLineArguments.parse(string.Join(" ", paths)));
        }

        [Fact]
        public void PresetFilesAreToldFromImagesByExtension()
        {
            Assert.True(PresetManager.isPresetFile("layout.IOU"));
            Assert.True(PresetManager.isPresetFile("layout.json"));
            Assert.False(PresetManager.isPresetFile("picture.png"));
        }
    }
}
