/*
 * Checks the core factory's model parser in both directions and the effect data the factory
 * builds, without touching any board. The assembly attribute below turns off parallel runs for
 * every test class, which matters because BoardTests share one static board.
 */
using System.Collections.Generic;
using GarriVel.GalraLix.Communication.Core;
using GarriVel.MasterIOBoard.Communication;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class CoreTests
    {
        [Fact]
        public void ModelLookupGoesBothWays()
        {
            var parser = ObjectFactory.NewModelParser();

            Assert.Equal("Merciless", parser.ModelNameFor("0515"));
            // The lookup by code is expected to ignore case: lower-case "0513a" still finds
            // Vanguard.
            Assert.Equal("Vanguard", parser.ModelNameFor("0513a"));
            Assert.Equal("0513B", parser.ModelCodeFor("Sentinel"));
        }

        [Fact]
        public void UnknownModelsAreUnsupportedOrEmpty()
        {
            var parser = ObjectFactory.NewModelParser();

            Assert.Equal(Models.Unsupported, parser.ModelNameFor("FFFF"));
            // A null code gives Unsupported instead of throwing. In the other direction, an
            // unknown or empty name gives "".
            Assert.Equal(Models.Unsupported, parser.ModelNameFor(null));
            Assert.Equal("", parser.ModelCodeFor("Nobody"));
            Assert.Equal("", parser.ModelCodeFor(""));
        }

        [Fact]
        public void EffectDataKeepsItsValuesAndNeverHasNullCommands()
        {
            var packets = new List<byte[]> { new byte[] { 0x03 } };
            var data = ObjectFactory.NewVisualizationData(ResetModifiers.DoNotResetCalibration, 120, 0.5, true, packets);
            // The overload that takes a transition animation builds VisualizationDataEx; given
            // null packets, it is expected to hold an empty list.
            var dataEx = ObjectFactory.NewVisualizationData(LightingTransitionAnimation.Default, ResetModifiers.Default, 60, 1.5, false, null);

            Assert.Equal(ResetModifiers.DoNotResetCalibration, data.TransitionType);
            Assert.Equal(120, data.Tempo);
            Assert.Equal(0.5, data.ShortActionDuration);
            Assert.True(data.OverridePowerStatus);
            // Assert.Same, not Equal: the data keeps the caller's own list instead of a copy.
            Assert.Same(packets, data.Commands);
            Assert.Equal(LightingTransitionAnimation.Default, dataEx.LightingTransition);
            Assert.Equal(60, dataEx.Tempo);
            Assert.Empty(dataEx.Commands);
        }
    }
}
