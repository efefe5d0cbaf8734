using System;
using ValidationHelpers;

namespace ALMETO.Core
{
    /// <summary>
    /// Representa as definições da leitura da sonda do motor
    /// </summary>
    [Serializable]
    public class Sonda : ModelBase
    {
        /// <summary>
        /// Valores que determinam as unidades que a sonda pode estar lendo.
        /// </summary>
        public enum Unit
        {
            /// <summary>
            /// O valor da sonda está mostrando o valor atual medido de Lambda.
            /// </summary>
            Lambda,
            /// <summary>
            /// O valor da sonda está mostrando o valor atual medido de AFR Gasolina.
            /// </summary>
            AfrGasolina,
            /// <summary>
            /// O valor da sonda está mostrando o valor atual medido de AFR Etanol.
            /// </summary>
            AfrEtanol,
            /// <summary>
            /// O valor da sonda está mostrando o valor atual medido de AFR Metanol.
            /// </summary>
            AfrMetanol
        };

        /// <summary>
        /// O valor padrão para a sonda.
        /// </summary>
        public static readonly decimal DefaultValorLambda = Decimal.One;
        /// <summary>
        /// O valor mínimo suportado pela sonda.
        /// </summary>
        public static readonly decimal MinimoValorLambda = 47 / 100M;
        /// <summary>
        /// O valor máximo suportado pela sonda.
        /// </summary>
        public static readonly decimal MaximoValorLambda = 125 / 100M;

        /// <summary>
        /// O valor padrão para o AFR da sonda.
        /// </summary>
        public static readonly decimal DefaultValorAfrGasolina = 147 / 10M;
        /// <summary>
        /// O valor mínimo do AFR suportado pela sonda.
        /// </summary>
        public static readonly decimal MinimoValorAfrGasolina = 68 / 10M;
        /// <summary>
        /// O valor máximo do AFR suportado pela sonda.
        /// </summary>
        public static readonly decimal MaximoValorAfrGasolina = 183 / 10M;

        /// <summary>
        /// O valor padrão para o AFR Etanol da sonda.
        /// </summary>
        public static readonly decimal DefaultValorAfrEtanol = 9M;
        /// <summary>
        /// O valor mínimo do AFR Etanol suportado pela sonda.
        /// </summary>
        public static readonly decimal MinimoValorAfrEtanol = 42 / 10M;
        /// <summary>
        /// O valor máximo do AFR Etanol suportado pela sonda.
        /// </summary>
        public static readonly decimal MaximoValorAfrEtanol = 112 / 10M;

        /// <summary>
        /// O valor padrão para o AFR Metanol da sonda.
        /// </summary>
        public static readonly decimal DefaultValorAfrMetanol = 64 / 10M;
        /// <summary>
        /// O valor mínimo do AFR Metanol suportado pela sonda.
        /// </summary>
        public static readonly decimal MinimoValorAfrMetanol = 3M;
        /// <summary>
        /// O valor máximo do AFR Metanol suportado pela sonda.
        /// </summary>
        public static readonly decimal MaximoValorAfrMetanol = 8M;

        private decimal _valor;
        private Unit _unit;

        /// <inheritdoc />
        public Sonda(Unit unit)
        {
            // The unit is set before Valor, so that the first Valor is checked against this unit's
            // range and not against Lambda's.
            ValueUnit = unit;
            // Each unit starts at its own minimum, not at its Default value, so a new probe always
            // begins at the bottom of its valid range.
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
                        Valor = MinimoValorLambda;
                        break;
                    }
            }
        }

        /// <inheritdoc />
        public Sonda(decimal valor)
        {
            // ValueUnit keeps its default, Lambda, so this value is checked against the range 0.47
            // to 1.25 whatever it holds.
            Valor = valor;
        }

        /// <summary>
        /// Obtém ou define o valor atual da sonda.
        /// </summary>
        public decimal Valor
        {
            get { return _valor; }
            set
            {
                // Equal values return early, so setting 0 on a new instance neither validates nor
                // raises any event.
                if (_valor == value)
                    return;

                _valor = value;
                ValidateValor();
                RaisePropertyChanged(() => Valor);
                // Value only forwards to Valor, so both names must be raised for bindings to
                // either one.
                RaisePropertyChanged(() => Value);
            }
        }

        /// <summary>
        /// Obtém ou define a unidade de unidade que a sonda está mostrando.
        /// </summary>
        public Unit ValueUnit
        {
            get { return _unit; }
            set
            {
                if (_unit == value)
                    return;

                _unit = value;
                // Changing the unit does not convert Valor. The same number is checked again
                // against the new unit's range, so 1.0 is valid as Lambda but goes out of range as
                // AfrGasolina.
                ValidateValor();
                RaisePropertyChanged(() => ValueUnit);
            }
        }

        public decimal Value
        {
            get { return Valor; }
            set { Valor = value; }
        }

        /// <summary>
        /// The fine step size per unit: 0.15 for AfrGasolina, 0.1 for AfrEtanol, 0.05 for
        /// AfrMetanol and 0.01 for Lambda.
        /// </summary>
        public decimal Step
        {
            get
            {
                switch (ValueUnit)
                {
                    case Unit.AfrGasolina:
                        return 15 / 100M;
                    case Unit.AfrEtanol:
                        return 1 / 10M;
                    case Unit.AfrMetanol:
                        return 5 / 100M;
                    default:
                        return 1 / 100M;
                }
            }
        }

        public decimal MediumStep
        {
            get
            {
                switch (ValueUnit)
                {
                    case Unit.AfrGasolina:
                        return 15 / 10M;
                    case Unit.AfrEtanol:
                        return Decimal.One;
                    case Unit.AfrMetanol:
                        return 5 / 10M;
                    default:
                        return 1 / 10M;
                }
            }
        }

        /// <summary>
        /// HighStep and MediumStep are the same value for every unit.
        /// </summary>
        public decimal HighStep
        {
            get { return MediumStep; }
        }

        public virtual decimal Maximo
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
                        return MaximoValorLambda;
                }
            }
        }

        public virtual decimal Minimo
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
                        return MinimoValorLambda;
                }
            }
        }

        public virtual void ValidateValor()
        {
            // The default for the current unit, 14.7 for AfrGasolina for example.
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
                    valorPadrao = DefaultValorLambda;
                    break;
            }
            // Minimo and Maximo are virtual, so a subclass that overrides them is validated
            // against its own range here as well.
            this.ValidateRange(() => Valor, Valor, Minimo, Maximo, valorPadrao, ErrorLevel.Error);
        }
    }
}
