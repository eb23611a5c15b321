/*
 * Runs the calibration wrapper as a command-line demo. A first argument of "cnh" selects the CNH
 * calibration; any other argument, or none, selects the default. It prints grain and forage (crop
 * id 2) weights and force-500 samples at 10%, 15% and 20% moisture, then the cane values. It then
 * fills a second wrapper from the first through Copy, prints its results and disposes both.
 */
#:project ../src/ZalvoVo.csproj
using System;
using ZalvoVo;

bool is_cnh = args.Length > 0 && args[0] == "cnh";
var calibration = new ZalvoVoWrapper();
calibration.Initialize(is_cnh);
Console.WriteLine(is_cnh ? "CNH calibration" : "Default calibration");
foreach (double moisture_percent in new[] { 10.0, 15.0, 20.0 })
{
    Console.WriteLine($"moisture {moisture_percent}%: grain {calibration.CropWeight(moisture_percent):F3}, forage (crop 2) {calibration.CropWeightForage(moisture_percent, 2):F3}");
    Console.WriteLine($"  sample at force 500: grain {calibration.CalculateSampleFlow(500, moisture_percent):F3}, forage {calibration.CalculateSampleForage(500, moisture_percent, 2):F3}");
}
Console.WriteLine($"cane {calibration.CropWeightCane():F3}, sample at force 500: {calibration.CalculateSampleCane(500):F3}");
var copy = new ZalvoVoWrapper();
copy.Copy(ref calibration);
Console.WriteLine($"copy: grain at 15% {copy.CropWeight(15.0):F3}, byte buffer length {copy.ByteBufferLength()}");
copy.Dispose();
calibration.Dispose();
