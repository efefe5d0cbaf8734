/*
 * Holds a Ponto value that is checked against a hard range at Error level and a recommended range
 * at Warning level. It also holds an AjusteRapido value that only raises change notification.
 */
using System;
using ValidationHelpers;

namespace ALMETO.Core
{
    [Serializable]
    public class PontoIgnicao : ModelBase
    {
        public PontoIgnicao() { }

        /// <summary>
        /// The field starts at 0, so passing 0 returns early in the setter and records no
        /// validation entry.
        /// </summary>
        public PontoIgnicao(decimal ponto) => Ponto = ponto;

        public static readonly decimal DefaultPonto = 0m;
        private decimal _ponto;
        public decimal Ponto
        {
            get => _ponto;
            set
            {
                if (_ponto == value)
                    return;
                _ponto = value;
                // The Warning-level check runs only when the Error-level check finds nothing. With
                // the shown initial bounds both ranges are -30 to 60, so 70 gives one Error entry
                // and no Warning.
                ValidateRange(() => Ponto, Ponto, MinimoPonto, MaximoPonto, MinimoRecomendadoPonto, MaximoRecomendadoPonto, DefaultPonto, ErrorLevel.Error, ErrorLevel.Warning);
                RaisePropertyChanged(() => Ponto);
            }
        }
        public static readonly decimal MaximoPonto = 60m;
        public static decimal MinimoPonto = -30m;

        public static readonly decimal MaximoRecomendadoPonto = 60m;
        public static decimal MinimoRecomendadoPonto = -30m;

        private decimal _ajusteRapido;
        public decimal AjusteRapido
        {
            get => _ajusteRapido;
            set
            {
                if (_ajusteRapido == value)
                    return;
                _ajusteRapido = value;
                RaisePropertyChanged(() => AjusteRapido);
            }
        }
    }
}
