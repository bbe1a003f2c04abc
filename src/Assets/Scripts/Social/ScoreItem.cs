using UnityEngine;

//Puntuaciones
public class ScoreItem
{
	public string PlayerID;//ID del jugador
	public int Score;//Su puntuacion

	public ScoreItem ()
	{
	}

	/// <summary>
	/// Copies both fields; later changes to either item leave the other as it was.
	/// </summary>
	public ScoreItem (ScoreItem CopyItem)
	{
		PlayerID = CopyItem.PlayerID;
		Score = CopyItem.Score;
	}
}
