/*
 * Tests the property notifier and the delegate commands. The notifier writes a new value either
 * into a field passed by reference or into a named property of a source object. It calls the
 * change callback and the name notification only when the value differs, and the two variants fire
 * them in opposite orders. The commands defer to their delegates and expose an executing flag for
 * the duration of a run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Almeto.Mvvm;
using Xunit;

public class MvvmTests
{
    private class Modelo
    {
        public int Valor { get; set; }
    }

    [Fact]
    public void NotifierSetsByReferenceAndRaisesOnlyOnChange()
    {
        var eventos = new List<string>();
        var notifier = new PropertyNotifier(nome => eventos.Add(nome));
        var campo = 1;

        // Setting the value the field already holds changes nothing and raises neither the
        // callback nor the name.
        notifier.SetAndRaiseIfNecessary(ref campo, 1, (a, b) => eventos.Add("mudou"), null, "Campo");
        Assert.Empty(eventos);

        notifier.SetAndRaiseIfNecessary(ref campo, 2, (a, b) => eventos.Add($"{a}->{b}"), null, "Campo");
        Assert.Equal(2, campo);
        // For a field passed by reference, the old→new callback fires before the property name is
        // announced.
        Assert.Equal(new[] { "1->2", "Campo" }, eventos);
    }

    [Fact]
    public void NotifierSetsThroughTheSourceProperty()
    {
        var eventos = new List<string>();
        var notifier = new PropertyNotifier(args => eventos.Add(args.PropertyName));
        var modelo = new Modelo { Valor = 3 };

        notifier.SetAndRaiseIfNecessary(modelo, 3, null, null, "Valor");
        Assert.Empty(eventos);

        notifier.SetAndRaiseIfNecessary(modelo, 7, (a, b) => eventos.Add($"{a}->{b}"), null, "Valor");
        Assert.Equal(7, modelo.Valor);
        // Through a source property, the order is reversed: the name is announced first, then the
        // callback.
        Assert.Equal(new[] { "Valor", "3->7" }, eventos);
    }

    [Fact]
    public void DelegateCommandsRunTheirDelegates()
    {
        var podeExecutar = false;
        var execucoes = 0;
        var command = new DelegateCommand(() => execucoes++, () => podeExecutar);
        var avisos = 0;
        command.CanExecuteChanged += (s, e) => avisos++;

        Assert.False(command.CanExecute(null));
        podeExecutar = true;
        // The manual raise reaches the handler exactly once, which the later count of 1 confirms.
        command.CallRaiseCanExecuteChanged();
        Assert.True(command.CanExecute(null));
        command.Execute(null);
        Assert.Equal(1, execucoes);
        Assert.Equal(1, avisos);

        string recebido = null;
        var typed = new DelegateCommand<string>(p => recebido = p, p => p != null);
        Assert.False(typed.CanExecute(null));
        typed.Execute("ok");
        Assert.Equal("ok", recebido);
        Assert.True(new DelegateCommand<int>(p => { }).CanExecute(5));
        var numero = -1;
        var porNumero = new DelegateCommand<int>(p => numero = p, p => p == 0);
        // A null parameter for an int command reaches both delegates as 0, so the p == 0 predicate
        // passes and the action receives 0.
        Assert.True(porNumero.CanExecute(null));
        porNumero.Execute(null);
        Assert.Equal(0, numero);
        // A string command given an int fails the cast rather than returning false.
        Assert.Throws<InvalidCastException>(() => typed.CanExecute(5));
    }

    [Fact]
    public void DelegateCommandIsExecutingOnlyWhileItRuns()
    {
        DelegateCommand command = null;
        var durante = false;
        command = new DelegateCommand(() => durante = command.IsExecuting);
        command.Execute(null);
        Assert.True(durante);
        Assert.False(command.IsExecuting);

        var falha = new DelegateCommand(() => throw new InvalidOperationException());
        Assert.Throws<InvalidOperationException>(() => falha.Execute(null));
        // The flag is cleared even when the action throws.
        Assert.False(falha.IsExecuting);
    }
}
