/*
 * SnapAngle picks 90-degree or 45-degree steps when snapping directions.
 */
namespace BitBenderGames
{
	public enum SnapAngle
	{
		Straight_0_Degrees, // Snaps to 'up', 'down', 'left' and 'right' but no diagonal
		Diagonal_45_Degrees // Snaps to 'up', 'down', 'left', 'right' and 'diagonals'
	};
}
