using System;

namespace NationalInstruments.Internal
{
	internal class MStudioAssemblyInfo
	{
		public const string Version  = "8.8.11.10";
		internal static readonly DateTime StartDate = new DateTime(1601, 1, 1, 0, 0, 0);
		internal static readonly DateTime ExpireDate = new DateTime(1700, 12, 31, 23, 59, 59);

		public static bool IsBetaExpired()
		{
			
			DateTime now = DateTime.Now;

			return (now >= ExpireDate || now < StartDate);
		}
	}
}
