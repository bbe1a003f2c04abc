using UnityEngine;

/// <summary>
/// The reachability map of the board (BoardScript._WorldMappingScript). Balloons fall straight down and new ones come in
/// at the top of a column, so a cell below a balloon that never falls (a box, paper, a rope, a lantern) cannot be refilled:
/// such cells are marked unattainable, and the hidden balloons waiting there are counted, so that the board does not wait
/// for their refill (BoardScript.destroyedBalloonCount).
/// </summary>
public class WorldMapping : MonoBehaviour
{
	public bool _Pause;
	public int _ActualUnattainablePositions;
	public int[,] _FieldUnattainablePositions;

	private BoardScript _board;

	public void init( BoardScript board )
	{
		_board = board;
		_FieldUnattainablePositions = new int[board.getTotalRows(), board.getTotalCols()];
		_ActualUnattainablePositions = 0;
		_Pause = false;
	}

	public void _initGameWorld()
	{
		GameObject[,] world = _board.getGameWorld();
		FruitAttribs[,] balloons = _board.getBalloonAtrribs();
		_ActualUnattainablePositions = 0;

		for ( int x = 0; x < _board.getTotalCols(); x++ )
		{
			bool blocked = false;
			for ( int y = 0; y < _board.getTotalRows(); y++ )
			{
				_FieldUnattainablePositions[y, x] = blocked ? _board._POSITION_UNATTAINABLE : 0;
				FruitAttribs balloon = balloons[y, x];
				if ( world[y, x] == null || balloon == null )
					continue;
				if ( !balloon._RendererBalloon.enabled )
				{
					if ( blocked )
						_ActualUnattainablePositions++;
				}
				else if ( neverFalls( balloon ) )
				{
					blocked = true;
				}
			}
		}
	}

	private static bool neverFalls( FruitAttribs balloon )
	{
		return balloon._bonus == 9 || balloon._bonus == KeyParameters._K_BONUS_PAPER || balloon._bonus == KeyParameters._K_BONUS_SPECTRUM_ID
			|| balloon._extra == KeyParameters._K_EXTRA_ID_BLACKWHITE;
	}
}
