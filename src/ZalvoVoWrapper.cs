/*
 * Wraps one native calibration object behind a managed class, holding only a pointer to it. The
 * constructor allocates and creates the object, each public method passes that pointer and its
 * arguments to a matching native routine and returns the result unchanged, and Dispose or the
 * finalizer disposes and frees it. Release sets the pointer to null, so a second release does
 * nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace ZalvoVo
{
    public class ZalvoVoWrapper : IDisposable
    {
        unsafe AgLCalibration* zalvoVoPtr;

        public unsafe ZalvoVoWrapper()
        {
            zalvoVoPtr = null;
            // The raw block comes from Module1 and must later be freed with Module1.delete.
            AgLCalibration* newZalvoVo = (AgLCalibration*) Module1.@new(4);
            bool created = false;
            AgLCalibration* createdPtr;
            try
            {
                // The create routine is called only on a non-null block; otherwise the stored
                // pointer ends up null.
                if (newZalvoVo != null)
                {
                    createdPtr = Module1.MODE_AgLCalibrationCreate(newZalvoVo);
                }
                else
                {
                    createdPtr = null;
                }
                created = true;
            }
            finally
            {
                // If the create call throws, created stays false, so the raw block is freed here
                // before the exception propagates and the field stays null.
                if (!created)
                {
                    Module1.delete(newZalvoVo);
                }
            }
            // The pointer returned by the create routine is stored, not the raw allocation.
            zalvoVoPtr = createdPtr;
        }

        private unsafe void ReleaseNativeDisposing()
        {
            AgLCalibration* calibrationPtr = this.zalvoVoPtr;
            if (calibrationPtr != null)
            {
                // Native disposal runs before the memory is freed, and the field is then cleared
                // so later releases skip this block.
                Module1.MODE_AgLCalibrationDispose(calibrationPtr);
                Module1.delete(calibrationPtr);
                this.zalvoVoPtr = null;
            }
        }

        public unsafe void Initialize([MarshalAs(UnmanagedType.U1)] bool is_cnh)
        {
            Module1.MODE_AgLCalibrationInitialize(zalvoVoPtr, is_cnh);
        }

        public unsafe double CropWeight(double moisture_percent)
        {
            return Module1.MODE_AgLCalibration_CropWeight(zalvoVoPtr, moisture_percent);
        }

        public unsafe double CropWeightForage(double moisture_percent, int crop_id)
        {
            return Module1.MODE_AgLCalibration_CropWeightForage(zalvoVoPtr, moisture_percent, crop_id);
        }

        public unsafe double CropWeightCane()
        {
            return Module1.MODE_AgLCalibration_CropWeightCane(zalvoVoPtr);
        }

        public unsafe double CalculateSampleFlow(ushort sensor_force, double moisture_percent)
        {
            return Module1.MODE_AgLCalibration_CalculateSampleFlow(zalvoVoPtr, sensor_force, moisture_percent);
        }

        public unsafe double CalculateSampleForage(ushort sensor_force, double moisture_percent, int crop_id)
        {
            return Module1.MODE_AgLCalibration_CalculateSampleForage(zalvoVoPtr, sensor_force, moisture_percent, crop_id);
        }

        public unsafe double CalculateSampleCane(ushort sensor_force)
        {
            return Module1.MODE_AgLCalibration_CalculateSampleCane(zalvoVoPtr, sensor_force);
        }

        public unsafe int ByteBufferLength()
        {
            return Module1.MODE_AgLCalibration_ByteBufferLength(zalvoVoPtr);
        }

        public unsafe void Copy( ref ZalvoVoWrapper other)
        {
            // The other wrapper must not be null, because its pointer field is read before the
            // native call.
            Module1.MODE_AgLCalibration_Copy(zalvoVoPtr, other.zalvoVoPtr);
        }

        private unsafe void ReleaseNativeFinalizing()
        {
            AgLCalibration* calibrationPtr = this.zalvoVoPtr;
            if (calibrationPtr != null)
            {
                Module1.MODE_AgLCalibrationDispose(calibrationPtr);
                Module1.delete(calibrationPtr);
                this.zalvoVoPtr = null;
            }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both paths perform the same release; disposing is true only when called from
            // Dispose().
            if (disposing)
            {
                ReleaseNativeDisposing();
            }
            else
            {
                ReleaseNativeFinalizing();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after the release stops the finalizer from running
            // Dispose(false) again.
            GC.SuppressFinalize(this);
        }

        ~ZalvoVoWrapper()
        {
            // Runs only if Dispose() was never called.
            Dispose(false);
        }
    }
}
