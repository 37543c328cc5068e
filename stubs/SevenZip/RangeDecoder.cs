// Stand-in for the LZMA SDK's binary range decoder (SevenZip.Compression.RangeCoder.Decoder and BitDecoder) that the game's BitTreeDecoder reads its bits from.
using System.IO;

namespace SevenZip.Compression.RangeCoder
{
	/// <summary>Holds the 32-bit Range and Code read from the stream; Init must run before any bit is decoded.</summary>
	public class Decoder
	{
		internal const uint kTopValue = 1u << 24;
		internal uint Range, Code;
		Stream m_rStream;

		/// <summary>Starts on a stream: Range is full, and Code is made of the first 5 bytes (the first is the encoder's leading 0).</summary>
		public void Init(Stream stream)
		{
			m_rStream = stream;
			Code = 0;
			Range = 0xFFFFFFFF;
			for (int i = 0; i < 5; i++)
				Code = (Code << 8) | NextByte();
		}

		/// <summary>While Range has fallen under 2^24, shifts one more byte of the stream into Code.</summary>
		internal void Normalize()
		{
			while (Range < kTopValue)
			{
				Code = (Code << 8) | NextByte();
				Range <<= 8;
			}
		}

		uint NextByte()
		{
			int b = m_rStream.ReadByte();
			if (b < 0)
				throw new EndOfStreamException("The range decoder ran past the end of its stream.");
			return (uint)b;
		}
	}

	/// <summary>One adaptive bit model: Prob is the 11-bit chance (out of 2048) that the next bit is 0.</summary>
	public struct BitDecoder
	{
		const int kNumBitModelTotalBits = 11;
		const uint kBitModelTotal = 1u << kNumBitModelTotalBits;
		const int kNumMoveBits = 5;
		uint Prob;

		public void Init() { Prob = kBitModelTotal >> 1; }

		/// <summary>Splits Range at Prob's share: Code under the split is a 0 (the model leans further to 0), else a 1 (it leans to 1).</summary>
		public uint Decode(Decoder rangeDecoder)
		{
			uint bound = (rangeDecoder.Range >> kNumBitModelTotalBits) * Prob;
			uint bit;
			if (rangeDecoder.Code < bound)
			{
				rangeDecoder.Range = bound;
				Prob += (kBitModelTotal - Prob) >> kNumMoveBits;
				bit = 0;
			}
			else
			{
				rangeDecoder.Range -= bound;
				rangeDecoder.Code -= bound;
				Prob -= Prob >> kNumMoveBits;
				bit = 1;
			}
			rangeDecoder.Normalize();
			return bit;
		}
	}
}
