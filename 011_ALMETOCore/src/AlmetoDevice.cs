/*
 * Names each supported device model by a distinct numeric code, with None as zero meaning no
 * device.
 */
namespace ALMETO.Core
{
	public enum AlmetoDevice
	{
		None = 0,
		EfiV1 = 43521,
		EfiProV2 = 43553,
		EfiLightV2 = 43554,
		SfiPro = 43536,
		S8000 = 43648,
		S8000DTC = 43651,
		T8000 = 47888,
		T8000DTC = 47889,
		T5000 = 47890,
		T5000DTC = 47891,
		T3000 = 47904,
		T3000DTC = 47905,
		T4000 = 47906,
		T4000DTC = 47907
	};
}
