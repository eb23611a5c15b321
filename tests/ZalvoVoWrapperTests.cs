/*
 * Checks ZalvoVoWrapper with xUnit facts: whether the CNH choice changes results, how weights and
 * samples respond to moisture, crop id and sensor force, the reported buffer length, copying
 * state, and behaviour after Dispose or finalization. Each fact builds its own wrappers, so no
 * state is shared between tests.
 */
using System;
using System.Reflection;
using Xunit;

namespace ZalvoVo.Tests
{
    public class ZalvoVoWrapperTests
    {
        [Fact]
        public void InitializeForCnhGivesOtherResultsThanDefault()
        {
            using var plain = new ZalvoVoWrapper();
            using var cnh = new ZalvoVoWrapper();
            plain.Initialize(false);
            cnh.Initialize(true);
            Assert.NotEqual(plain.CropWeight(15.0), cnh.CropWeight(15.0));
        }

        [Fact]
        public void CropWeightsFollowMoistureAndCropId()
        {
            using var calibration = new ZalvoVoWrapper();
            calibration.Initialize(false);
            // Only the ordering is asserted, not exact values, so the test does not depend on the
            // calibration's actual numbers.
            Assert.True(calibration.CropWeight(30.0) > calibration.CropWeight(10.0));
            Assert.True(calibration.CropWeightForage(30.0, 2) > calibration.CropWeightForage(10.0, 2));
            Assert.True(calibration.CropWeightForage(10.0, 2) > calibration.CropWeightForage(10.0, 1));
            Assert.True(calibration.CropWeightCane() > 0.0);
        }

        [Fact]
        public void SamplesFollowSensorForce()
        {
            using var calibration = new ZalvoVoWrapper();
            calibration.Initialize(false);
            // The last argument compares to 9 decimal places. Doubling the force from 100 to 200
            // must exactly double the sample, so each sample must be proportional to force with no
            // offset.
            Assert.Equal(2 * calibration.CalculateSampleFlow(100, 15.0), calibration.CalculateSampleFlow(200, 15.0), 9);
            Assert.Equal(2 * calibration.CalculateSampleForage(100, 15.0, 1), calibration.CalculateSampleForage(200, 15.0, 1), 9);
            Assert.Equal(2 * calibration.CalculateSampleCane(100), calibration.CalculateSampleCane(200), 9);
        }

        [Fact]
        public void ByteBufferLengthIsTheObjectSize()
        {
            using var calibration = new ZalvoVoWrapper();
            // Initialize is never called, so the expected 4 bytes must hold for a freshly created
            // wrapper.
            Assert.Equal(4, calibration.ByteBufferLength());
        }

        [Fact]
        public void CopyGivesTheSourceResults()
        {
            using var target = new ZalvoVoWrapper();
            // source is not a using variable because a using local is read-only and cannot be
            // passed by ref to Copy, so it is disposed explicitly after the assertion.
            var source = new ZalvoVoWrapper();
            target.Initialize(false);
            source.Initialize(true);
            // The expected value is taken from the CNH-initialized source before the copy, so a
            // pass shows that target dropped its own default setup.
            double expected = source.CropWeightForage(20.0, 3);
            target.Copy(ref source);
            Assert.Equal(expected, target.CropWeightForage(20.0, 3));
            source.Dispose();
        }

        [Fact]
        public void DisposeTwiceIsSafeAndLaterCallsThrow()
        {
            var calibration = new ZalvoVoWrapper();
            calibration.Dispose();
            // The second Dispose must not throw, and any later call must raise
            // NullReferenceException rather than reach freed state.
            calibration.Dispose();
            Assert.Throws<NullReferenceException>(() => calibration.CropWeight(15.0));
            var dropped = new ZalvoVoWrapper();
            // Finalize is protected, so reflection is needed to call it. Invoking it directly
            // mimics the garbage collector collecting an undisposed wrapper, which must leave it
            // in the same state as Dispose.
            typeof(ZalvoVoWrapper).GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dropped, null);
            Assert.Throws<NullReferenceException>(() => dropped.CropWeight(15.0));
        }
    }
}
