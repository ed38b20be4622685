/// <summary>
/// Told by csCharacter when its life changes or it dies.
/// </summary>
public interface csICharacterController
{
	void OnLifeAmountChanged(float _lifeAmount, float _maximumLifeAmount);

	void Die();
}
