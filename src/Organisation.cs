namespace Assets.Code {
	// An organisation is a society that does not conceal itself in any way.
	public class Organisation : Society {

		/// <summary>
		/// The constructor adds no state beyond Society.
		/// </summary>
		public Organisation (Map m, Location l) : base( m, l ) {
		}
	}
}
