/*
 * Pascal-style runtime helpers over .NET: random numbers, sleeping, string edits, and text and
 * typed files kept in small handle classes. A handle is created by an Init call, named by Assign,
 * and opened by Reset or Rewrite. Only then can it be read, written, sought, truncated or closed.
 * TypedFileInit derives RecordSize from the record type's public fields. Seek, FileSize, Write and
 * TypedFileRead all rely on that size and on the same field order.
 */
using System;
using System.IO;

namespace PABCSystem
{
    public class Text
    {
        public string Name;
        public StreamReader Reader;
    }

    /// <summary>
    /// A file of records stored one after another: each public field of the record type in
    /// declaration order, a string as a length byte and its maximum length of one-byte
    /// characters, an int as 4 bytes.
    /// </summary>
    public class TypedFile
    {
        public string Name;
        public Type RecordType;
        public int[] StringSizes;
        public int RecordSize;
        public FileStream Stream;
    }

    public static class PABCSystem
    {
        /// <summary>
        /// All Random calls share this generator until Randomize replaces it with a newly seeded
        /// one.
        /// </summary>
        static System.Random RandomGenerator = new System.Random();

        public static void Randomize() { RandomGenerator = new System.Random(); }

        /// <summary>
        /// Returns a value from 0 to n - 1.
        /// </summary>
        public static int Random(int n) { return RandomGenerator.Next(n); }

        public static void Sleep(int ms) { System.Threading.Thread.Sleep(ms); }

        public static string IntToStr(int i) { return i.ToString(); }

        public static int Length(string s) { return s.Length; }

        /// <summary>
        /// Index is one-based; an index outside the string deletes nothing.
        /// </summary>
        public static void Delete(ref string s, int index, int count)
        {
            // The count is clipped to the characters that remain. For example, Delete(ref s, 2,
            // 10) on "abc" removes min(10, 2) characters from index 1 and leaves "a".
            if (index >= 1 && index <= s.Length) s = s.Remove(index - 1, Math.Min(count, s.Length - index + 1));
        }

        /// <summary>
        /// Keeps at most the first n characters.
        /// </summary>
        public static string ClipShortString(string s, int n) { return s.Length > n ? s.Substring(0, n) : s; }

        public static void TextFileInit(ref Text f) { f = new Text(); }

        public static void Assign(Text f, string name) { f.Name = name; }

        /// <summary>
        /// Opens the named file for reading; Eof, Readln and Close need this reader.
        /// </summary>
        public static void Reset(Text f) { f.Reader = new StreamReader(f.Name); }

        public static bool Eof(Text f) { return f.Reader.EndOfStream; }

        public static void Readln(Text f, ref string s) { s = f.Reader.ReadLine(); }

        public static void Close(Text f) { f.Reader.Close(); }

        public static void TypedFileInit(ref TypedFile f, Type recordType, int size, int[] stringSizes)
        {
            f = new TypedFile { RecordType = recordType, StringSizes = stringSizes };
            int k = 0;
            // Each string field takes its entry in stringSizes plus one length byte, and every
            // other field takes 4 bytes. For ScoreRecord with sizes { 10 } that is 11 + 4 = 15
            // bytes. The sizes are used in field order, one per string field.
            foreach (var fi in recordType.GetFields())
                f.RecordSize += fi.FieldType == typeof(string) ? stringSizes[k++] + 1 : 4;
        }

        public static void Assign(TypedFile f, string name) { f.Name = name; }

        /// <summary>
        /// Reset opens an existing file for reading and writing, while Rewrite creates the file or
        /// empties it.
        /// </summary>
        public static void Reset(TypedFile f) { f.Stream = new FileStream(f.Name, FileMode.Open, FileAccess.ReadWrite); }

        public static void Rewrite(TypedFile f) { f.Stream = new FileStream(f.Name, FileMode.Create, FileAccess.ReadWrite); }

        /// <summary>
        /// The position is the record index times RecordSize; record 2 of 15-byte records starts at
        /// byte 30.
        /// </summary>
        public static void Seek(TypedFile f, long n) { f.Stream.Position = n * f.RecordSize; }

        /// <summary>
        /// Integer division counts whole records only.
        /// </summary>
        public static long FileSize(TypedFile f) { return f.Stream.Length / f.RecordSize; }

        public static void Write(TypedFile f, object[] records)
        {
            // The writer is not disposed, so the stream stays open for later calls.
            var w = new BinaryWriter(f.Stream);
            foreach (var r in records)
            {
                int k = 0;
                foreach (var fi in f.RecordType.GetFields())
                    if (fi.FieldType == typeof(string))
                    {
                        var s = (string)fi.GetValue(r);
                        // Each string is written as a length byte, then its characters as single
                        // bytes padded with '\0' to the declared size. "Ab" with size 10 becomes
                        // 2, 'A', 'b' and eight zero bytes, 11 bytes in all.
                        w.Write((byte)s.Length);
                        w.Write(Array.ConvertAll(s.PadRight(f.StringSizes[k++], '\0').ToCharArray(), c => (byte)c));
                    }
                    else w.Write((int)fi.GetValue(r));
            }
        }

        public static object TypedFileRead(TypedFile f)
        {
            var rd = new BinaryReader(f.Stream);
            // For a struct record this is a boxed instance, so the SetValue calls below change the
            // object that is returned.
            var r = Activator.CreateInstance(f.RecordType);
            int k = 0;
            foreach (var fi in f.RecordType.GetFields())
                if (fi.FieldType == typeof(string))
                {
                    var b = rd.ReadBytes(f.StringSizes[k++] + 1);
                    // The first byte holds the length; the string is taken from offset 1, and the
                    // padding after it is ignored.
                    fi.SetValue(r, new string(Array.ConvertAll(b, c => (char)c), 1, b[0]));
                }
                else fi.SetValue(r, rd.ReadInt32());
            return r;
        }

        /// <summary>
        /// True once the position is at or past the end of the stream.
        /// </summary>
        public static bool Eof(TypedFile f) { return f.Stream.Position >= f.Stream.Length; }

        /// <summary>
        /// Cuts the file at the current record; a position past the end leaves it as it is.
        /// </summary>
        public static void Truncate(TypedFile f)
        {
            if (f.Stream.Position < f.Stream.Length) f.Stream.SetLength(f.Stream.Position);
        }

        public static void Close(TypedFile f) { f.Stream.Close(); }

        public static void Erase(TypedFile f) { File.Delete(f.Name); }

        public static void Rename(TypedFile f, string name)
        {
            // The file is moved on disk first, then the handle takes the new name so later
            // Assign-free calls use it.
            File.Move(f.Name, name);
            f.Name = name;
        }
    }
}
