using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ALMETO.Core;
using Almeto.Collections;
using Almeto.Mvvm;
using CollectionExtensions;
using MathHelpers;
using StreamExtensions;
using UIInteractionService.Interfaces;
using ValidationHelpers;

// A short tour of the libraries: each block computes a result from the values it gives and prints it.
internal static class Program
{
    private static void Main()
    {
        // 005: interpolation between two points, and clamped outside them.
        Console.WriteLine($"Interpolator.Linear(0→10, 4→30) at 1: {Interpolator.Linear(0m, 10m, 4m, 30m, 1m)}");
        Console.WriteLine($"Interpolator.LinearBoxed(0→10, 4→30) at 8: {Interpolator.LinearBoxed(0m, 10m, 4m, 30m, 8m)}");

        // 011: a model out of range holds a validation error.
        var rpm = new RPM(25000);
        var erro = (RangeValidationError)rpm.GetErrors(nameof(RPM.Rotacoes)).Cast<ValidationError>().Single();
        Console.WriteLine($"RPM 25000: {erro.Level} \"{erro}\" (limits {erro.Minimum}..{erro.Maximum})");

        // 011: an injection time as a share of the cycle and as a window in degrees.
        var tempo = new TempoInjecao(10) { DeadTime = 1 };
        Console.WriteLine($"TempoInjecao 10 ms + 1 ms at 6000 rpm: {tempo.GetPercentageRelativeTo(6000):0.##}% / {tempo.GetWindowRelativeTo(6000):0.##}°");

        // 011: a map by row (rpm) and load, filled and read.
        var mapa = new Mapa<decimal, int, int>(new[] { 1000, 2000 }, new[] { 20, 40 });
        mapa[2000, 40] = 3.5m;
        foreach (var linha in (IEnumerable<IMapaLinhaItem<decimal, int, int>>)mapa)
            Console.WriteLine($"Mapa row {linha.Linha}: " + string.Join(", ", ((IEnumerable<IMapaItem<decimal, int, int>>)linha).Select(c => $"{c.Carga}={c.Data}")));

        // 015: big-endian values written and read back.
        var stream = new MemoryStream();
        var writer = new ExtendedBinaryWriter(stream) { Endian = Endian.BigEndian };
        writer.Write((ushort)0x1234);
        writer.Write(-2);
        writer.Flush();
        Console.WriteLine("Big-endian bytes: " + BitConverter.ToString(stream.ToArray()));
        stream.Position = 0;
        var reader = new ExtendedBinaryReader(stream) { Endian = Endian.BigEndian };
        Console.WriteLine($"Read back: 0x{reader.ReadUInt16():X4}, {reader.ReadInt32()}");

        // 006: a file filter.
        var filtro = FileFilter.Create("Capturas", ".alo");
        Console.WriteLine($"FileFilter .alo: captura.alo {filtro.Valid("captura.alo")}, notas.txt {filtro.Valid("notas.txt")}");

        // 009: recent files, capped, a repeated path moved to the newest place.
        var recentes = new RecentFileList { MaxItemCount = 3 };
        foreach (var arquivo in new[] { "a.alo", "b.alo", "c.alo", "b.alo" })
            recentes.Add(arquivo);
        Console.WriteLine("RecentFileList: " + string.Join(", ", recentes));

        // 002 and 012: add many items to a collection, then query them.
        var valores = new List<int>();
        valores.AddMany(3, 8, 5, 10);
        valores.RemoveWhere(n => n > 8);
        Console.WriteLine($"AddMany/RemoveWhere: {string.Join(", ", valores)}; Almeto Mean: {Almeto.Extensions.IEnumerableExtensions.Mean(valores, n => (decimal)n):0.##}");

        // 013: a command whose CanExecute follows a property set through PropertyNotifier.
        var habilitado = false;
        var notifier = new PropertyNotifier((string nome) => Console.WriteLine($"PropertyChanged: {nome}"));
        var command = new DelegateCommand(() => Console.WriteLine("DelegateCommand executed"), () => habilitado);
        Console.WriteLine($"CanExecute before: {command.CanExecute(null)}");
        notifier.SetAndRaiseIfNecessary(ref habilitado, true, (antes, depois) => command.CallRaiseCanExecuteChanged(), null, "Habilitado");
        Console.WriteLine($"CanExecute after: {command.CanExecute(null)}");
        command.Execute(null);
    }
}
