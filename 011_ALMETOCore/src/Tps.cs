using System;
using ValidationHelpers;

namespace ALMETO.Core
{
	/// <summary>
	/// Representa estruturalmente o TPS em porcentagem
	/// </summary>
    [Serializable]
    public class TPS : ModelBase, IOperable, IEquatable<TPS>
	{
	    private decimal _porcentagem;

		/// <summary>
		/// Valor da porcentagem padrão 0
		/// </summary>
	    public static readonly decimal DefaultPorcentagem = 0;

		/// <summary>
		/// Valor da porcentagem mínima 0
		/// </summary>
	    public static readonly decimal MinimoPorcentagem = 0;

		/// <summary>
		/// Valor da porcentagem máxima 100
		/// </summary>
	    public static readonly decimal MaximoPorcentagem = 100;

		/// <summary>
		/// Inicializa 
		/// </summary>
		public TPS()
		{
		}

		public TPS(decimal porcentagem)
			: this()
		{
			Porcentagem = porcentagem;
		}

		/// <summary>
		/// Porcentagem
		/// </summary>
		public decimal Porcentagem
		{
			get { return _porcentagem; }
			set
			{
				if (_porcentagem == value)
					return;

				_porcentagem = value;
				// Out-of-range values are still stored. ValidateRange only records the error, with
				// 0 as the default.
				this.ValidateRange(() => Porcentagem, Porcentagem, MinimoPorcentagem, MaximoPorcentagem, DefaultPorcentagem, ErrorLevel.Error);
                RaisePropertyChanged(() => Porcentagem);
                RaisePropertyChanged(() => Value);
			}
		}

	    /// <inheritdoc />
	    public decimal Value
	    {
	        get { return Porcentagem; }
	        set
	        {
	            Porcentagem = value;
	        }
	    }

	    /// <inheritdoc />
	    public decimal Step
	    {
            // Step sizes of 0.1%, 1% and 10% of throttle opening.
            get { return 0.1M; }
	    }

	    /// <inheritdoc />
	    public decimal MediumStep
	    {
            get { return 1; }
	    }

	    /// <inheritdoc />
	    public decimal HighStep
	    {
            get { return 10; }
	    }

	    /// <inheritdoc />
	    public decimal Maximo
	    {
            get { return MaximoPorcentagem; }
	    }

	    /// <inheritdoc />
	    public decimal Minimo
	    {
            get { return MinimoPorcentagem; }
	    }

		/// <inheritdoc />
		public bool Equals(TPS other)
		{
			// A null other gives a null Porcentagem, which compares as false.
			return other?.Porcentagem == Porcentagem;
		}
	}
}
