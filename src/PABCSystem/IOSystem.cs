/*
 * Contract for console-style input and output. It covers typed reads by ref for each numeric type,
 * char, string, bool and BigInteger; line and token reads; and writes of objects, raw pointers and
 * line ends.
 */
using System;
using System.Runtime.CompilerServices;

using GraphABC;
using System.Numerics;

namespace PABCSystem
{
    public interface IOSystem
    {
        int PeekChar();
        char read_symbol();

        void Read(ref int x);
        void Read(ref double x);
        void Read(ref char x);
        void Read(ref string x);
        void Read(ref byte x);
        void Read(ref sbyte x);
        void Read(ref short x);
        void Read(ref ushort x);
        void Read(ref uint x);
        void Read(ref long x);
        void Read(ref ulong x);
        void Read(ref float x);
        void Read(ref bool x);
        void Read(ref BigInteger x);

        void readln();
        String ReadLine();
        String ReadLexem();

        void write(object obj);
        /// <summary>
        /// The pointer parameter means implementations of this member need an unsafe context.
        /// </summary>
        unsafe void write(void * p);
        void writeln();
    }
}
