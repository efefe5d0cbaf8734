/*
 * Tests the binary reader and writer with selectable byte order, their array and grid overloads,
 * and their string helpers. It also covers a reader that records the stream offset of each named
 * field or array element, a stream that carries each byte as two hex characters, and a stream
 * wrapper that reports read progress as whole percentages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using StreamExtensions;
using Xunit;

public class StreamTests
{
    /// <summary>
    /// The writer is disposed before ToArray, which MemoryStream still supports after the stream is
    /// closed, so every buffered byte is included.
    /// </summary>
    private static byte[] Escrever(Endian endian, Action<ExtendedBinaryWriter> escrita)
    {
        var ms = new MemoryStream();
        using (var writer = new ExtendedBinaryWriter(ms) { Endian = endian })
            escrita(writer);
        return ms.ToArray();
    }

    [Fact]
    public void WritesAndReadsScalarsInBothByteOrders()
    {
        var big = Escrever(Endian.BigEndian, w =>
        {
            w.Write((ushort)0x1234);
            w.Write(-2);
            w.Write(0x0102030405060708L);
            w.Write((short)-3);
            w.Write(7u);
            w.Write(9ul);
        });
        // Big-endian puts the high byte first: 0x1234 becomes 12 34, and -2 becomes FF FF FF FE.
        // Only the first 14 bytes are compared here.
        Assert.Equal(new byte[] { 0x12, 0x34, 0xFF, 0xFF, 0xFF, 0xFE, 1, 2, 3, 4, 5, 6, 7, 8 }, new ArraySegment<byte>(big, 0, 14));

        var reader = new ExtendedBinaryReader(new MemoryStream(big)) { Endian = Endian.BigEndian };
        Assert.Equal(0x1234, reader.ReadUInt16());
        Assert.Equal(-2, reader.ReadInt32());
        Assert.Equal(0x0102030405060708L, reader.ReadInt64());
        Assert.Equal(-3, reader.ReadInt16());
        Assert.Equal(7u, reader.ReadUInt32());
        Assert.Equal(9ul, reader.ReadUInt64());

        // Arrays and sequences are written element by element with no count prefix: the short
        // array gives 00 01 FF FE, and the single int gives 00 00 00 03.
        Assert.Equal(new byte[] { 0, 1, 0xFF, 0xFE, 0, 0, 0, 3 }, Escrever(Endian.BigEndian, w =>
        {
            w.Write(new short[] { 1, -2 });
            w.Write((IEnumerable<int>)new[] { 3 });
        }));

        var little = Escrever(Endian.LittleEndian, w => w.Write((ushort)0x1234));
        Assert.Equal(new byte[] { 0x34, 0x12 }, little);
        reader = new ExtendedBinaryReader(new MemoryStream(little));
        reader.InvertEndian();
        // The bytes 34 12 read back as 0x3412, so after InvertEndian this reader takes the high
        // byte first.
        Assert.Equal(0x3412, reader.ReadUInt16());
        reader = new ExtendedBinaryReader(new MemoryStream(new byte[] { 1 })) { Endian = Endian.BigEndian };
        // A single byte is too short for a ushort, yet the read returns 0 instead of throwing.
        Assert.Equal(0, reader.ReadUInt16());
    }

    [Fact]
    public void WritesAndReadsArraysAndGrids()
    {
        var shorts = new short[,] { { 1, -2 }, { 3, -4 } };
        var ushorts = new ushort[,,] { { { 1, 2 } }, { { 3, 4 } } };
        var dados = Escrever(Endian.LittleEndian, w =>
        {
            w.Write(new short[] { 5, -6 });
            w.Write(shorts);
            w.Write(ushorts);
            w.Write(new uint[] { 8 });
            w.Write((IEnumerable<int>)new[] { -9 });
            w.Write(new byte[] { 1, 2, 3, 4 });
            w.WriteString("ECU");
            // The zero byte written after the string is what terminates the read as a C string.
            w.Write((byte)0);
            w.Write(new byte[] { 9, 8 });
        });

        var reader = new ExtendedBinaryReader(new MemoryStream(dados));
        Assert.Equal(new short[] { 5, -6 }, reader.ReadShorts(2));
        Assert.Equal(shorts, reader.ReadShorts(2, 2));
        Assert.Equal(ushorts, reader.ReadUshorts(2, 1, 2));
        Assert.Equal(new uint[] { 8 }, reader.ReadUInt32s(1));
        Assert.Equal(new[] { -9 }, reader.ReadInt32s(1));
        Assert.Equal(new byte[,] { { 1, 2 }, { 3, 4 } }, reader.ReadBytes(2, 2));
        Assert.Equal("ECU", reader.ReadCString());
        Assert.Equal(new byte[] { 9, 8 }, reader.ReadToEnd());
        Assert.Empty(reader.ReadToEnd());

        dados = Escrever(Endian.LittleEndian, w => w.WriteString("ação"));
        // The length passed to ReadString is the written byte count, not the character count.
        Assert.Equal("ação", new ExtendedBinaryReader(new MemoryStream(dados)).ReadString(dados.Length));

        reader = new ExtendedBinaryReader(new MemoryStream(new byte[] { 1, 0, 5 }));
        // Three bytes asked for as four shorts give 1, then 5 from the lone trailing byte, and the
        // array stops at two elements.
        Assert.Equal(new short[] { 1, 5 }, reader.ReadShorts(4));
        Assert.Throws<EndOfStreamException>(() => new ExtendedBinaryReader(new MemoryStream(new byte[] { 65 })).ReadCString());
    }

    [Fact]
    public void TrackingReaderRecordsEachFieldAddress()
    {
        // The header byte is at 0, then one skipped byte. The 2×2 ushort table starts at 2 with
        // elements two bytes apart, so [1,1] sits at 8 and the int at 10: six recorded entries in
        // all.
        var dados = new byte[] { 1, 2, 0, 3, 0, 4, 0, 5, 0, 6, 0, 7, 0, 0, 0 };
        var reader = new TrackAddressBinaryReader(new MemoryStream(dados));

        reader.ReadByte("cabecalho");
        reader.SkipBytes(1);
        reader.ReadUshorts(2, 2, "tabela");
        reader.ReadInt32("fim");

        Assert.Equal(0, reader.GetAddress("cabecalho"));
        Assert.Equal(2, reader.GetAddress("tabela", 0, 0));
        Assert.Equal(8, reader.GetAddress("tabela", 1, 1));
        Assert.Equal(10, reader.GetAddress("fim"));
        Assert.Equal(6, reader.GetNumAddressEntries());
        // Table elements are recorded under indexed paths in the CreatePath format, so the bare
        // name has no entry.
        Assert.Throws<KeyNotFoundException>(() => reader.GetAddress("tabela"));

        reader.Reset();
        Assert.Equal(0, reader.GetNumAddressEntries());
        Assert.Equal("linhas[1, 2]", TrackAddressBinaryReader.CreatePath("linhas", 1, 2));
    }

    [Fact]
    public void AsciiStreamRoundTripsBytesAsHexDigits()
    {
        var ms = new MemoryStream();
        new ASCIIStream(ms).Write(new byte[] { 0xA7, 0x00, 0xFF }, 0, 3);
        Assert.Equal("A700FF", Encoding.ASCII.GetString(ms.ToArray()));

        ms.Position = 0;
        var lido = new byte[3];
        Assert.Equal(3, new ASCIIStream(ms).Read(lido, 0, 3));
        Assert.Equal(new byte[] { 0xA7, 0x00, 0xFF }, lido);

        var picado = new ASCIIStream(new LeituraCurta(Encoding.ASCII.GetBytes("A700FF")));
        lido = new byte[3];
        // The inner stream yields at most three characters per call, yet the first read still
        // returns two whole bytes, and the last byte comes from a second call at offset 2.
        Assert.Equal(2, picado.Read(lido, 0, 3));
        Assert.Equal(1, picado.Read(lido, 2, 1));
        Assert.Equal(new byte[] { 0xA7, 0x00, 0xFF }, lido);
    }

    private class LeituraCurta : MemoryStream
    {
        public LeituraCurta(byte[] dados) : base(dados) { }
        public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, Math.Min(count, 3));
    }

    private class Progresso : IProgress<int>
    {
        public readonly List<int> Valores = new List<int>();
        public void Report(int value) => Valores.Add(value);
    }

    [Fact]
    public void ProgressStreamReportsEachNewPercentage()
    {
        var progresso = new Progresso();
        var stream = new ProgressStream(new MemoryStream(new byte[200]), progresso);
        var buffer = new byte[50];

        stream.Read(buffer, 0, 50);
        stream.Read(buffer, 0, 50);
        stream.Position = 100;
        // After seeking back to the current position, the zero-byte read adds no report, because
        // the percentage is still 50.
        stream.Read(buffer, 0, 0);
        stream.Read(buffer, 0, 50);
        stream.Read(buffer, 0, 50);

        Assert.Equal(new[] { 25, 50, 75, 100 }, progresso.Valores);
        var vazio = new Progresso();
        // An empty stream reads 0 bytes and reports 100 once, counting as complete.
        Assert.Equal(0, new ProgressStream(new MemoryStream(), vazio).Read(buffer, 0, 1));
        Assert.Equal(new[] { 100 }, vazio.Valores);
    }
}
