// Stand-in for the native calibration code (the AgLCalibration object, its MODE_AgLCalibration
// functions and the C++ runtime's new/delete), which cannot be had here. It is not the real
// calibration: it keeps one factor and works plain results out of it and the arguments.
using System;
using System.Runtime.InteropServices;

namespace ZalvoVo
{
    internal struct AgLCalibration
    {
        public float factor;
    }

    internal static class Module1
    {
        public static unsafe void* @new(int size)
        {
            return (void*)Marshal.AllocHGlobal(size);
        }

        public static unsafe void delete(void* block)
        {
            Marshal.FreeHGlobal((IntPtr)block);
        }

        public static unsafe AgLCalibration* MODE_AgLCalibrationCreate(AgLCalibration* p)
        {
            p->factor = 1.0f;
            return p;
        }

        public static unsafe void MODE_AgLCalibrationDispose(AgLCalibration* p)
        {
        }

        public static unsafe void MODE_AgLCalibrationInitialize(AgLCalibration* p, bool is_cnh)
        {
            p->factor = is_cnh ? 1.25f : 1.0f;
        }

        public static unsafe double MODE_AgLCalibration_CropWeight(AgLCalibration* p, double moisture_percent)
        {
            return p->factor * 100.0 / (100.0 - moisture_percent);
        }

        public static unsafe double MODE_AgLCalibration_CropWeightForage(AgLCalibration* p, double moisture_percent, int crop_id)
        {
            return MODE_AgLCalibration_CropWeight(p, moisture_percent) * (crop_id + 1);
        }

        public static unsafe double MODE_AgLCalibration_CropWeightCane(AgLCalibration* p)
        {
            return p->factor * 50.0;
        }

        public static unsafe double MODE_AgLCalibration_CalculateSampleFlow(AgLCalibration* p, ushort sensor_force, double moisture_percent)
        {
            return sensor_force / MODE_AgLCalibration_CropWeight(p, moisture_percent);
        }

        public static unsafe double MODE_AgLCalibration_CalculateSampleForage(AgLCalibration* p, ushort sensor_force, double moisture_percent, int crop_id)
        {
            return sensor_force / MODE_AgLCalibration_CropWeightForage(p, moisture_percent, crop_id);
        }

        public static unsafe double MODE_AgLCalibration_CalculateSampleCane(AgLCalibration* p, ushort sensor_force)
        {
            return sensor_force / MODE_AgLCalibration_CropWeightCane(p);
        }

        public static unsafe int MODE_AgLCalibration_ByteBufferLength(AgLCalibration* p)
        {
            return sizeof(AgLCalibration);
        }

        public static unsafe void MODE_AgLCalibration_Copy(AgLCalibration* p, AgLCalibration* other)
        {
            *p = *other;
        }
    }
}
