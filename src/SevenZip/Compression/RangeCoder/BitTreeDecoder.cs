/*
 * Decodes fixed-width symbols from a range decoder by walking a binary tree of adaptive bit
 * models, one model per node. Nodes are numbered from 1, and the children of node m are 2m and
 * 2m+1. Init must run before any decode.
 */
using System;

namespace SevenZip.Compression.RangeCoder
{
    struct BitTreeDecoder
    {
        BitDecoder[] Models;
        int NumBitLevels;

        public BitTreeDecoder(int numBitLevels)
        {
            NumBitLevels = numBitLevels;
            // Holds 2^n slots for the 2^n - 1 tree nodes, and slot 0 is never read.
            Models = new BitDecoder[1 << numBitLevels];
        }

        public void Init()
        {
            for (uint i = 1; i < (1 << NumBitLevels); i++)
                Models[i].Init();
        }

        public uint Decode(SevenZip.Compression.RangeCoder.Decoder rangeDecoder)
        {
            // Reads the most significant bit first. For n=3 and bits 1,0,1, m goes 1, 3, 6, 13,
            // and 13 - 8 returns 5.
            uint m = 1;
            for (int bitIndex = NumBitLevels; bitIndex > 0; bitIndex--)
                m = (m << 1) + Models[m].Decode(rangeDecoder);
            return m - ((uint)1 << NumBitLevels);
        }

        public uint ReverseDecode(SevenZip.Compression.RangeCoder.Decoder rangeDecoder)
        {
            // Takes the same tree path, but bit i goes into symbol bit i, so bits 1,1,0 give 3.
            uint m = 1;
            uint symbol = 0;
            for (int bitIndex = 0; bitIndex < NumBitLevels; bitIndex++)
            {
                uint bit = Models[m].Decode(rangeDecoder);
                m <<= 1;
                m += bit;
                symbol |= (bit << bitIndex);
            }
            return symbol;
        }

        /// <summary>
        /// Works on a slice of a shared model array that starts at startIndex.
        /// </summary>
        public static uint ReverseDecode(BitDecoder[] Models, UInt32 startIndex,
            SevenZip.Compression.RangeCoder.Decoder rangeDecoder, int NumBitLevels)
        {
            uint m = 1;
            uint symbol = 0;
            for (int bitIndex = 0; bitIndex < NumBitLevels; bitIndex++)
            {
                uint bit = Models[startIndex + m].Decode(rangeDecoder);
                m <<= 1;
                m += bit;
                symbol |= (bit << bitIndex);
            }
            return symbol;
        }
    }
}
