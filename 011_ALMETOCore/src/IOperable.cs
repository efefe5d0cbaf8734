/*
 * Contract for an editable decimal value with limits and small, medium and large step sizes.
 */
namespace ALMETO.Core
{
	public interface IOperable
	{
		decimal Value { get; set; }

		decimal Step { get; }

		decimal MediumStep { get; }

		decimal HighStep { get; }

		decimal Maximo { get; }

		decimal Minimo { get; }
	}
}
