/*
 * Packs a matrix element depth and channel count into one int, the depth in the low three bits and
 * channels minus one above them. Factory methods validate and build values, the static fields
 * cache the 1 to 4 channel types of each standard depth, and implicit conversions let Mat store a
 * plain int while exposing a MatType. Equality works against both MatType and int, and ToString
 * names the type from the decoded parts.
 */
using System;

namespace JALTANIA.Lib.OpenCV
{
    public struct MatType : IEquatable<MatType>,IEquatable<int>
    {
        public int Value;

        /// <summary>
        /// CN_MAX bounds channels to 1..511 and DEPTH_MAX bounds depth to 0..7; CN_SHIFT is the bit
        /// where the channel field starts.
        /// </summary>
        const int CN_MAX = 512;
        const int CN_SHIFT = 3;
        const int DEPTH_MAX = 8;

        /// <summary>
        /// Depth codes 0 to 7 as stored in the low three bits; the same codes pick ToString's
        /// names.
        /// </summary>
        public const int U8 = 0;
        public const int S8 = 1;
        public const int U16 = 2;
        public const int S16 = 3;
        public const int S32 = 4;
        public const int F32 = 5;
        public const int F64 = 6;
        public const int USRTYPE1 = 7;

        /// <summary>
        /// Built once through MakeType, e.g. U8C3 = 0 + (2 &lt;&lt; 3) = 16 and F32C4 = 5 + (3
        /// &lt;&lt; 3) = 29.
        /// </summary>
        public static readonly MatType U8C1 = U8C(1);
        public static readonly MatType U8C2 = U8C(2);
        public static readonly MatType U8C3 = U8C(3);
        public static readonly MatType U8C4 = U8C(4);
        public static readonly MatType S8C1 = S8C(1);
        public static readonly MatType S8C2 = S8C(2);
        public static readonly MatType S8C3 = S8C(3);
        public static readonly MatType S8C4 = S8C(4);
        public static readonly MatType U16C1 = U16C(1);
        public static readonly MatType U16C2 = U16C(2);
        public static readonly MatType U16C3 = U16C(3);
        public static readonly MatType U16C4 = U16C(4);
        public static readonly MatType S16C1 = S16C(1);
        public static readonly MatType S16C2 = S16C(2);
        public static readonly MatType S16C3 = S16C(3);
        public static readonly MatType S16C4 = S16C(4);
        public static readonly MatType S32C1 = S32C(1);
        public static readonly MatType S32C2 = S32C(2);
        public static readonly MatType S32C3 = S32C(3);
        public static readonly MatType S32C4 = S32C(4);
        public static readonly MatType F32C1 = F32C(1);
        public static readonly MatType F32C2 = F32C(2);
        public static readonly MatType F32C3 = F32C(3);
        public static readonly MatType F32C4 = F32C(4);
        public static readonly MatType F64C1 = F64C(1);
        public static readonly MatType F64C2 = F64C(2);
        public static readonly MatType F64C3 = F64C(3);
        public static readonly MatType F64C4 = F64C(4);

        public MatType(int value)
        {
            Value = value;
        }

        /// <summary>
        /// Both conversions are implicit and unchecked, so an int like 16 can stand in for a
        /// MatType and back; MakeType is where ranges are validated.
        /// </summary>
        public static implicit operator int(MatType self)
        {
            return self.Value;
        }

        public static implicit operator MatType(int value)
        {
            return new MatType(value);
        }

        /// <summary>
        /// Decodes the packed value: for 29, Depth = 29 &amp; 7 = 5 (F32), Channels = (29 &gt;&gt;
        /// 3) + 1 = 4, and IsInteger is false because 5 is not below F32.
        /// </summary>
        public int Depth => Value & 7;
        public bool IsInteger => Depth < F32;
        public int Channels => (Value >> CN_SHIFT) + 1;

        public bool Equals(MatType other)
        {
            return Value == other.Value;
        }

        public bool Equals(int other)
        {
            return Value == other;
        }

        /// <summary>
        /// Only a boxed MatType can compare equal here; a boxed int with the same Value returns
        /// false even though Equals(int) would return true.
        /// </summary>
        public override bool Equals(object other)
        {
            if (other == null)
                return false;

            if (other.GetType() != typeof(MatType))
                return false;

            return Equals((MatType)other);
        }

        public static bool operator == (MatType self, MatType other)
        {
            return self.Equals(other);
        }

        public static bool operator != (MatType self, MatType other)
        {
            return !self.Equals(other);
        }

        public static bool operator == (MatType self,int other)
        {
            return self.Equals(other);
        }

        public static bool operator != (MatType self,int other)
        {
            return !self.Equals(other);
        }

        /// <summary>
        /// Hashes the packed value, so equal MatTypes hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            string str;
            switch (Depth)
            {
                case U8:
                    str = "U8";
                    break;
                case S8:
                    str = "S8";
                    break;
                case U16:
                    str = "U16";
                    break;
                case S16:
                    str = "S16";
                    break;
                case S32:
                    str = "S32";
                    break;
                case F32:
                    str = "F32";
                    break;
                case F64:
                    str = "F64";
                    break;
                case USRTYPE1:
                    str = "USRTYPE1";
                    break;
                default:
                    throw new OpenCVException("Unsupported CvType value: " + Value);
            }
            int ch = Channels;
            // Up to four channels print as U8C3; more use parentheses, e.g. MakeType(U8, 5) = 32
            // prints U8C(5).
            if (ch <= 4)
                 return str + "C" + ch;
            return str + "C(" + ch + ")";
        }

        public static MatType U8C(int ch)
        {
            return MakeType(U8, ch);
        }

        public static MatType S8C(int ch)
        {
            return MakeType(S8, ch);
        }

        public static MatType U16C(int ch)
        {
            return MakeType(U16, ch);
        }

        public static MatType S16C(int ch)
        {
            return MakeType(S16, ch);
        }

        public static MatType S32C(int ch)
        {
            return MakeType(S32, ch);
        }

        public static MatType F32C(int ch)
        {
            return MakeType(F32, ch);
        }

        public static MatType F64C(int ch)
        {
            return MakeType(F64, ch);
        }

        /// <summary>
        /// Rejects channels outside 1..511 and depth outside 0..7 with OpenCVException, then stores
        /// depth in bits 0-2 and channels minus one from bit 3 up; e.g. S16 (3) with 2 channels
        /// gives 3 + (1 &lt;&lt; 3) = 11.
        /// </summary>
        public static MatType MakeType(int depth, int channels)
        {
            if (channels <= 0 || channels >= CN_MAX)
                throw new OpenCVException("Channels count should be 1.." + (CN_MAX - 1));
            if (depth < 0 || depth >= DEPTH_MAX)
                throw new OpenCVException("Data type depth should be 0.." + (DEPTH_MAX - 1));
            return (depth & 7) + ((channels - 1) << CN_SHIFT);
        }

    }
}
