namespace G {
	/// <summary>
	/// Values of GameControl.gameStatus; 2 is not used.
	/// </summary>
	public class GameStatus {
		public	const	int	Shell	=	0;
		public	const	int	Playing	=	1;
		public	const	int	End	=	3;
		public	const	int	GameOver	=	4;
	}
}
