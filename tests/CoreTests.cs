/*
 * Tests ALMETO.Core in four areas. The first is property validation by range, choice and enum,
 * reported through GetErrors, HasErrors and ErrorsChanged. The others are injection-time
 * conversions against RPM, a map keyed by row and load, and the rules deciding whether a device
 * option exists for a module, firmware version and vendor setting. Tests that change a static
 * limit or the shared settings proxy restore it in a finally block, so later tests see the
 * original state.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using ALMETO.Core;
using Semver;
using ValidationHelpers;
using Xunit;

public class CoreValidationTests
{
    /// <summary>
    /// Returns the single error reported for a property, or null when there is none; more than one
    /// error would make SingleOrDefault throw.
    /// </summary>
    private static ValidationError Erro(ModelBase modelo, string propriedade) =>
        modelo.GetErrors(propriedade).Cast<ValidationError>().SingleOrDefault();

    [Fact]
    public void ModelsValidateTheirRanges()
    {
        // 20001 fails and 20000 passes below, so the error carries 20001, the maximum of 20000 and
        // the default value.
        var rpm = new RPM(20001);
        var acima = Assert.IsType<RangeValidationError>(Erro(rpm, nameof(RPM.Rotacoes)));
        Assert.Equal(ErrorLevel.Error, acima.Level);
        Assert.Equal((ushort)20001, acima.Value);
        Assert.Equal(RPM.MaximoRotacao, acima.Maximum);
        Assert.Equal(RPM.DefaultRotacao, acima.Default);
        Assert.Equal("O valor está acima do máximo permitido.", acima.ToString());
        Assert.True(rpm.HasErrors);

        // Setting the property revalidates it, and the error and HasErrors both clear.
        rpm.Rotacoes = 20000;
        Assert.Null(Erro(rpm, nameof(RPM.Rotacoes)));
        Assert.False(rpm.HasErrors);

        var tps = new TPS(-1);
        Assert.Equal("O valor está abaixo do mínimo permitido.", Erro(tps, nameof(TPS.Porcentagem)).Description);
        Assert.Null(Erro(new TPS(100), nameof(TPS.Porcentagem)));
        Assert.NotNull(Erro(new PWM { Duty = 101 }, nameof(PWM.Duty)));
        Assert.NotNull(Erro(new PontoIgnicao(61), nameof(PontoIgnicao.Ponto)));
        // -30 passes and 61 fails, so -30 lies inside the hard limits for Ponto.
        Assert.Null(Erro(new PontoIgnicao(-30), nameof(PontoIgnicao.Ponto)));
    }

    [Fact]
    public void RecommendedRangeGivesTheSecondLevel()
    {
        // MinimoRecomendadoPonto is static and shared by every PontoIgnicao, so its old value is
        // saved here and put back in finally.
        var minimo = PontoIgnicao.MinimoRecomendadoPonto;
        try
        {
            PontoIgnicao.MinimoRecomendadoPonto = -20m;
            // With a recommended minimum of -20, -25 only misses the recommendation and gives a
            // warning. -31 also falls below the hard minimum and gives an error.
            Assert.Equal(ErrorLevel.Warning, Erro(new PontoIgnicao(-25), nameof(PontoIgnicao.Ponto)).Level);
            Assert.Equal(ErrorLevel.Error, Erro(new PontoIgnicao(-31), nameof(PontoIgnicao.Ponto)).Level);
        }
        finally
        {
            PontoIgnicao.MinimoRecomendadoPonto = minimo;
        }
    }

    [Fact]
    public void UnitChangeRevalidatesTheSameValue()
    {
        // 200 fails in the default unit but passes in Fahrenheit, so changing ValueUnit
        // revalidates the unchanged number.
        var temperatura = new Temperatura(200);
        Assert.NotNull(Erro(temperatura, nameof(Temperatura.Graus)));
        temperatura.ValueUnit = Temperatura.Unit.Farenheit;
        Assert.Null(Erro(temperatura, nameof(Temperatura.Graus)));

        var sonda = new Sonda(1m);
        Assert.False(sonda.HasErrors);
        // In AfrGasolina units the same value of 1 is out of range, and the error's default is
        // 14.7.
        sonda.ValueUnit = Sonda.Unit.AfrGasolina;
        Assert.Equal(14.7m, ((RangeValidationError)Erro(sonda, nameof(Sonda.Valor))).Default);

        // Built with only a unit, the flex sensor starts at -0.2 and is valid, while 0.3 is
        // rejected.
        var flex = new SondaSensorFlex(Sonda.Unit.Lambda);
        Assert.Equal(-0.2m, flex.Valor);
        Assert.False(flex.HasErrors);
        flex.Valor = 0.3m;
        Assert.True(flex.HasErrors);
    }

    [Fact]
    public void ErrorsChangedIsRaisedAfterHasErrors()
    {
        var rpm = new RPM();
        var eventos = new List<string>();
        rpm.PropertyChanged += (s, e) => eventos.Add(e.PropertyName);
        rpm.ErrorsChanged += (s, e) => eventos.Add("ErrorsChanged:" + e.PropertyName);

        // One out-of-range set is expected to raise HasErrors before each of two ErrorsChanged
        // events, and only then Rotacoes and Value. A handler of ErrorsChanged therefore already
        // sees HasErrors updated.
        rpm.Rotacoes = 30000;

        Assert.Equal(new[] { "HasErrors", "ErrorsChanged:Rotacoes", "HasErrors", "ErrorsChanged:Rotacoes", "Rotacoes", "Value" }, eventos);
    }

    private enum Combustivel { Gasolina, Etanol }

    /// <summary>
    /// A minimal model that exposes the protected ValidateChoice and ValidateEnum helpers to the
    /// test.
    /// </summary>
    private class Modelo : ModelBase
    {
        public string Opcao { get; set; }
        public Combustivel Tipo { get; set; }

        public void ValidarOpcao(IEqualityComparer<string> comparer = null) =>
            ValidateChoice(() => Opcao, Opcao, new[] { "A", "B" }, ErrorLevel.Warning, comparer);

        public ValidationError ValidarTipo() => ValidateEnum(() => Tipo, Tipo, ErrorLevel.Error);
    }

    [Fact]
    public void ValidatesChoicesEnumsAndAppendsErrors()
    {
        var modelo = new Modelo { Opcao = "a" };
        modelo.ValidarOpcao();
        var escolha = Assert.IsType<ChoiceValidationError>(Erro(modelo, nameof(Modelo.Opcao)));
        Assert.Equal(ErrorLevel.Warning, escolha.Level);
        Assert.Equal("a", escolha.Value);
        Assert.Equal(new[] { "A", "B" }, escolha.Choices.Cast<string>());
        Assert.Equal("O valor não é uma das opções válidas.", escolha.Description);

        // With a case-insensitive comparer "a" matches "A", and the warning is removed.
        modelo.ValidarOpcao(StringComparer.OrdinalIgnoreCase);
        Assert.False(modelo.HasErrors);

        // 7 is not a named member of the enum, and the error lists both members, Gasolina and
        // Etanol, as its choices.
        modelo.Tipo = (Combustivel)7;
        var tipo = Assert.IsType<ChoiceValidationError>(modelo.ValidarTipo());
        Assert.Equal(2, tipo.Choices.Cast<object>().Count());
        modelo.Tipo = Combustivel.Etanol;
        Assert.Null(modelo.ValidarTipo());

        // AppendError adds to a property's errors instead of replacing them, keeping their order.
        modelo.AppendError("Opcao", new ValidationError(ErrorLevel.Error, "primeiro"));
        modelo.AppendError("Opcao", new ValidationError(ErrorLevel.Warning, "segundo"));
        Assert.Equal(new[] { "primeiro", "segundo" }, modelo.GetErrors("Opcao").Cast<ValidationError>().Select(e => e.Description));
        // A null property name gives an empty set of errors, not an exception.
        Assert.Empty(modelo.GetErrors(null).Cast<object>());
    }
}

public class TempoInjecaoTests
{
    [Fact]
    public void ConvertsTimeToPercentageAndWindow()
    {
        // At 6000 rpm one revolution lasts 10 ms. The 10 ms time plus 1 ms dead time, over two
        // revolutions (20 ms), is 55%. The same 11 ms at 36 degrees per ms is a 396-degree window.
        var tempo = new TempoInjecao(10) { DeadTime = 1 };

        Assert.Equal(55m, Math.Round(tempo.GetPercentageRelativeTo(6000), 10));
        Assert.Equal(396m, Math.Round(tempo.GetWindowRelativeTo(6000), 10));
        tempo.Pulsos = 2;
        // Two pulses double the percentage to 110%, while the window measures a single pulse.
        Assert.Equal(110m, Math.Round(tempo.GetPercentageRelativeTo(6000), 10));
        Assert.Equal(0m, tempo.GetPercentageRelativeTo(0));

        // A 360-degree window is 10 ms, and dropping the 1 ms dead time leaves 9. Fifty percent of
        // 20 ms over two pulses is 5 ms each, which leaves 4.
        tempo.SetTempoFromWindowRelativeTo(360, 6000);
        Assert.Equal(9m, Math.Round(tempo.Tempo, 10));
        tempo.SetTempoFromPorcentageRelativeTo(50, 6000);
        Assert.Equal(4m, Math.Round(tempo.Tempo, 10));
        // Zero percent gives a time of 0, not -1, and the window at zero time is 0 with no dead
        // time added.
        tempo.SetTempoFromPorcentageRelativeTo(0, 6000);
        Assert.Equal(0m, tempo.Tempo);
        Assert.Equal(0m, tempo.GetWindowRelativeTo(6000));
        Assert.True(new TempoInjecao(66).HasErrors);
    }

    [Fact]
    public void ValidatesAgainstTheRpm()
    {
        // At 6000 rpm the test expects 10 to pass, 18 to give a warning and 30 an error that
        // reports a maximum of 100.
        Assert.Null(new TempoInjecao(10).ValidateAgainst(6000));
        Assert.Equal(ErrorLevel.Warning, new TempoInjecao(18).ValidateAgainst(6000).Level);
        var erro = (RangeValidationError)new TempoInjecao(30).ValidateAgainst(6000);
        Assert.Equal(ErrorLevel.Error, erro.Level);
        Assert.Equal(100m, erro.Maximum);
    }
}

public class MapaTests
{
    [Fact]
    public void MapIsFilledAndReadByRowAndLoad()
    {
        // Rows are given out of order and keep that order when enumerated; every cell starts at
        // the default 0.
        var mapa = new Mapa<decimal, int, int>(new[] { 3000, 1000, 2000 }, new[] { 10, 20 });
        Assert.Equal(0m, mapa[1000, 10]);

        mapa[1000, 20] = 1.5m;
        ((IMapa)mapa)[(object)2000, (object)10] = 2.5m;

        Assert.Equal(1.5m, mapa[1000][20]);
        Assert.Equal(2.5m, ((IMapa)mapa)[(object)2000, (object)10]);
        Assert.Equal(1.5m, ((IMapa)mapa)[(object)1000][(object)20]);
        Assert.Equal(new[] { 3000, 1000, 2000 }, ((IEnumerable<IMapaLinhaItem<decimal, int, int>>)mapa).Select(l => l.Linha));
        // Each item of a row reports that row's key, so the second row gives 1000 for both of its
        // loads.
        Assert.Equal(new object[] { 1000, 1000 }, ((IMapa)mapa).Skip(1).First().Select(i => i.Linha));
        Assert.Equal(new[] { 0m, 1.5m }, ((IEnumerable<IMapaItem<decimal, int, int>>)mapa[1000]).Select(i => i.Data));
        // Keys must match exactly: 1500 is not a row, and a string key through the untyped IMapa
        // indexer fails the cast rather than being parsed.
        Assert.Throws<KeyNotFoundException>(() => mapa[1500, 10]);
        Assert.Throws<InvalidCastException>(() => ((IMapa)mapa)["1000", 10]);
    }
}

public class DeviceOptionTests
{
    /// <summary>
    /// PorModelo carries two conditions and exists when either holds: EfiV1 from 2.0.0 up, or T8000
    /// up to 1.0.0. Sempre carries none.
    /// </summary>
    private enum Opcao
    {
        [OptionExistenceCondition(Modulo = AlmetoDevice.EfiV1, VersaoMin = "2.0.0")]
        [OptionExistenceCondition(Modulo = AlmetoDevice.T8000, VersaoMax = "1.0.0")]
        PorModelo,
        Sempre,
        /// <summary>
        /// These two depend on a vendor setting named in the attribute. SemConfiguracao names a
        /// setting that Configuracoes does not define.
        /// </summary>
        [OptionExistenceCondition(VendorFunctionEnabled = "Revenda")]
        DeRevenda,
        [OptionExistenceCondition(VendorFunctionEnabled = "SemConfiguracao")]
        SemConfiguracao
    }

    public class FuncaoRevenda
    {
        public bool IsEnabled { get; set; }
    }

    /// <summary>
    /// A settings class whose Revenda property supplies the IsEnabled flag that DeRevenda's
    /// condition reads through SettingsProxy.
    /// </summary>
    private class Configuracoes : ApplicationSettingsBase
    {
        [UserScopedSetting]
        public FuncaoRevenda Revenda
        {
            get => (FuncaoRevenda)this["Revenda"];
            set => this["Revenda"] = value;
        }
    }

    [Fact]
    public void ChecksDeviceAndVersionLimits()
    {
        // 1.5.0-dev.2 is a prerelease and sorts below 1.5.0, so a minimum of 1.5.0 rejects it
        // while a minimum of 1.5.0-dev.2 accepts it.
        var versao = SemVersion.Parse("1.5.0-dev.2", SemVersionStyles.Strict);

        Assert.True(DeviceVersionOperations.IsValid(AlmetoDevice.EfiV1, versao, AlmetoDevice.EfiV1, "1.5.0-dev.2", "1.5.0"));
        Assert.False(DeviceVersionOperations.IsValid(AlmetoDevice.EfiV1, versao, AlmetoDevice.EfiV1, "1.5.0"));
        Assert.False(DeviceVersionOperations.IsValid(AlmetoDevice.EfiV1, versao, AlmetoDevice.EfiV1, null, "1.4"));
        Assert.False(DeviceVersionOperations.IsValid(AlmetoDevice.EfiV1, versao, AlmetoDevice.T8000));
        // With AlmetoDevice.None and no version, the test expects a pass even against another
        // module and a high minimum.
        Assert.True(DeviceVersionOperations.IsValid(AlmetoDevice.None, null, AlmetoDevice.T8000, "9.0.0"));
        // The sixth argument is matched against the prerelease label: "dev" fits dev.2 and "rc"
        // does not.
        Assert.True(DeviceVersionOperations.IsValid(AlmetoDevice.EfiV1, versao, AlmetoDevice.None, null, null, "dev"));
        Assert.False(DeviceVersionOperations.IsValid(AlmetoDevice.EfiV1, versao, AlmetoDevice.None, null, null, "rc"));
        // A limit that cannot be parsed throws instead of being ignored.
        Assert.ThrowsAny<FormatException>(() => DeviceVersionOperations.IsValid(AlmetoDevice.EfiV1, versao, AlmetoDevice.EfiV1, "x.y"));
    }

    [Fact]
    public void OptionExistsWhenAnyConditionHolds()
    {
        var v1 = SemVersion.Parse("1.0.0", SemVersionStyles.Strict);
        var v2 = SemVersion.Parse("2.1.0", SemVersionStyles.Strict);

        Assert.True(OptionExistenceConditionAttribute.Exists(Opcao.PorModelo, AlmetoDevice.EfiV1, v2));
        Assert.False(OptionExistenceConditionAttribute.Exists(Opcao.PorModelo, AlmetoDevice.EfiV1, v1));
        Assert.True(OptionExistenceConditionAttribute.Exists(Opcao.PorModelo, AlmetoDevice.T8000, v1));
        Assert.False(OptionExistenceConditionAttribute.Exists(Opcao.PorModelo, AlmetoDevice.T8000, v2));
        Assert.True(OptionExistenceConditionAttribute.Exists(Opcao.Sempre, AlmetoDevice.S8000, v1));
        // An enum value with no named member throws ArgumentNullException.
        Assert.Throws<ArgumentNullException>(() => OptionExistenceConditionAttribute.Exists((Opcao)9, AlmetoDevice.S8000, v1));
    }

    [Fact]
    public void VendorSettingReadThroughTheProxyHidesAnOption()
    {
        // SettingsProxy.Proxy.Settings is shared static state, so it is saved here and restored in
        // finally.
        var anterior = SettingsProxy.Proxy.Settings;
        try
        {
            var configuracoes = new Configuracoes { Revenda = new FuncaoRevenda { IsEnabled = false } };
            SettingsProxy.Proxy.Settings = configuracoes;
            Assert.False(OptionExistenceConditionAttribute.Exists(Opcao.DeRevenda, AlmetoDevice.EfiV1, null));

            // Replacing the setting's value changes the next answer, so the condition is checked
            // against the current value.
            configuracoes.Revenda = new FuncaoRevenda { IsEnabled = true };
            Assert.True(OptionExistenceConditionAttribute.Exists(Opcao.DeRevenda, AlmetoDevice.EfiV1, null));
            // A vendor function that the settings do not define does not hide its option.
            Assert.True(OptionExistenceConditionAttribute.Exists(Opcao.SemConfiguracao, AlmetoDevice.EfiV1, null));

            // With no settings object at all, the option is shown.
            SettingsProxy.Proxy.Settings = null;
            Assert.True(OptionExistenceConditionAttribute.Exists(Opcao.DeRevenda, AlmetoDevice.EfiV1, null));
        }
        finally
        {
            SettingsProxy.Proxy.Settings = anterior;
        }
    }
}
