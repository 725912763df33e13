using System;

/// <summary>
/// The states of SoldiersScript's state machine.
/// </summary>
[Serializable]
public enum EnemyStates
{
	IDLE,
	RUN,
	FIRE,
	DEAD
}
