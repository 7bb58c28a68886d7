/*
 * Packs a 12-byte command package into 9 bytes, keeping the first six bytes and merging each later
 * byte pair into one.
 */
using System;

namespace GarriVel.GalraLix.Communication.Core.Classes
{
	public static class PackageTranslator
	{
		public static byte[] FromExplicit12CommandsToOptimized9CommandsFormat(byte[] entry)
		{
			byte[] optimized = new byte[9];
			Array.Copy(entry, 0, optimized, 0, 6);
			// Example: entry bytes 0xAB and 0xCD give 0xAC, so both low nibbles are lost.
			optimized[6] = (byte)(entry[6] & 0xF0);
			optimized[6] |= (byte)(entry[7] >> 4);
			optimized[7] = (byte)(entry[8] & 0xF0);
			optimized[7] |= (byte)(entry[9] >> 4);
			optimized[8] = (byte)(entry[10] & 0xF0);
			optimized[8] |= (byte)(entry[11] >> 4);
			return optimized;
		}
	}
}
