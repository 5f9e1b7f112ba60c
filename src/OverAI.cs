namespace Assets.Code {
	// The AI mind of an independant faction, or just the player sometimes.

	public abstract class OverAI {
		public Overmind overmind;
		public Map map;

		/// <summary>
		/// Implementations set ua.task, or they leave it unchanged when nothing qualifies.
		/// </summary>
		public abstract void turnTick( UA ua ); // Gives a unit a task to perform.

		public OverAI( Overmind overmind ) {
			this.overmind = overmind;
			this.map = overmind.map;
		}
	}
}
