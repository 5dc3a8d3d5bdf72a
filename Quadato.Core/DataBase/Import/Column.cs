/*
 * Maps spreadsheet column letters to zero-based indices, A to Z and then AA to AH, for import code
 * that reads cells by position.
 */
namespace Quadato.Core.DataBase.Import
{
    public class Column
    {
        /// <summary>
        /// Indices start at 0, so column A is index 0 and Z is 25.
        /// </summary>
        public static readonly int A = 0;
        public static readonly int B = 1;
        public static readonly int C = 2;
        public static readonly int D = 3;
        public static readonly int E = 4;
        public static readonly int F = 5;
        public static readonly int G = 6;
        public static readonly int H = 7;
        public static readonly int I = 8;
        public static readonly int J = 9;
        public static readonly int K = 10;
        public static readonly int L = 11;
        public static readonly int M = 12;
        public static readonly int N = 13;
        public static readonly int O = 14;
        public static readonly int P = 15;
        public static readonly int Q = 16;
        public static readonly int R = 17;
        public static readonly int S = 18;
        public static readonly int T = 19;
        public static readonly int U = 20;
        public static readonly int V = 21;
        public static readonly int W = 22;
        public static readonly int X = 23;
        public static readonly int Y = 24;
        public static readonly int Z = 25;
        /// <summary>
        /// Two-letter columns continue after Z: AA is 26 and AH, the last one defined, is 33, so
        /// columns beyond AH have no named field.
        /// </summary>
        public static readonly int AA = 26;
        public static readonly int AB = 27;
        public static readonly int AC = 28;
        public static readonly int AD = 29;
        public static readonly int AE = 30;
        public static readonly int AF = 31;
        public static readonly int AG = 32;
        public static readonly int AH = 33;

    }
}
