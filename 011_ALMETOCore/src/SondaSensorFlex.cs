/*
 * Sonda variant whose Lambda mode holds a signed offset limited to -0.2 to 0.2, while the three
 * AFR units keep the base class limits and defaults. The constructors chain to Sonda, whose
 * setters call the overridden ValidateValor, Minimo and Maximo through virtual dispatch, so each
 * check made during construction uses this class's ranges. Only the Lambda branches of Minimo,
 * Maximo and ValidateValor differ from the base.
 */
using ValidationHelpers;

namespace ALMETO.Core
{
    /// <summary>
    /// Representa a Sonda para a calibracão do Sensor Flex
    /// </summary>
    public class SondaSensorFlex : Sonda
    {
        /// <summary>
        /// O valor mínimo da lambda para a calibração do Sensor Flex
        /// </summary>
        public static readonly decimal MinValorLambdaSensorFlex = -200 / 1000M;

        /// <summary>
        /// O valor máximo da lambda para a calibração do Sensor Flex
        /// </summary>
        public static readonly decimal MaxValorLambdaSensorFlex = 200 / 1000M;

        /// <inheritdoc />
        public SondaSensorFlex(Unit unit) : base(unit)
        {
            // The base constructor has already stored this unit, so this assignment finds it
            // unchanged and returns without revalidating.
            ValueUnit = unit;
            switch (unit)
            {
                case Unit.AfrGasolina:
                    {
                        Valor = MinimoValorAfrGasolina;
                        break;
                    }
                case Unit.AfrEtanol:
                    {
                        Valor = MinimoValorAfrEtanol;
                        break;
                    }
                case Unit.AfrMetanol:
                    {
                        Valor = MinimoValorAfrMetanol;
                        break;
                    }
                default:
                    {
                        // In Lambda mode the base constructor left 0.47, which is outside -0.2 to
                        // 0.2, and this assignment moves the value to -0.2 and revalidates it; the
                        // AFR branches above assign the value the base already set, so the setter
                        // returns early.
                        Valor = MinValorLambdaSensorFlex;
                        break;
                    }
            }
        }

        /// <inheritdoc />
        public SondaSensorFlex(decimal valor) : base(valor)
        {
            // The base constructor has already stored valor and validated it against this class's
            // ranges, so the setter sees an equal value and returns; for valor 0 neither call
            // validates, since 0 equals the field's initial value.
            Valor = valor;
        }

        /// <inheritdoc />
        public override decimal Maximo
        {
            get
            {
                switch (ValueUnit)
                {
                    case Unit.AfrGasolina:
                        return MaximoValorAfrGasolina;
                    case Unit.AfrEtanol:
                        return MaximoValorAfrEtanol;
                    case Unit.AfrMetanol:
                        return MaximoValorAfrMetanol;
                    default:
                        // Lambda example: the ceiling drops from the base 1.25 to 0.2, so 0.5
                        // passes in Sonda but not here.
                        return MaxValorLambdaSensorFlex;
                }
            }
        }

        /// <inheritdoc />
        public override decimal Minimo
        {
            get
            {
                switch (ValueUnit)
                {
                    case Unit.AfrGasolina:
                        return MinimoValorAfrGasolina;
                    case Unit.AfrEtanol:
                        return MinimoValorAfrEtanol;
                    case Unit.AfrMetanol:
                        return MinimoValorAfrMetanol;
                    default:
                        return MinValorLambdaSensorFlex;
                }
            }
        }

        /// <inheritdoc />
        public override void ValidateValor()
        {
            decimal valorPadrao;
            switch (ValueUnit)
            {
                case Unit.AfrGasolina:
                    valorPadrao = DefaultValorAfrGasolina;
                    break;
                case Unit.AfrEtanol:
                    valorPadrao = DefaultValorAfrEtanol;
                    break;
                case Unit.AfrMetanol:
                    valorPadrao = DefaultValorAfrMetanol;
                    break;
                default:
                    // In Lambda mode the value is an offset, so the default is no offset, inside
                    // this class's range of -0.2 to 0.2.
                    valorPadrao = 0M;
                    break;
            }
            this.ValidateRange(() => Valor, Valor, Minimo, Maximo, valorPadrao, ErrorLevel.Error);
        }
    }
}
