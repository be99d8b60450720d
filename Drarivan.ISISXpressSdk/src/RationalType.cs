namespace Drarivan.ISISXpressSdk
{
	//class definitions
	/// <summary>
	/// Definition of the RationalType class which is used when getting or setting the X or Y resolution proerties in the Isis Xpress control
	/// </summary>
	public class RationalType
	{
		/// <summary>
		/// Both fields are long, even though the constructor documents them as integer values.
		/// </summary>
		private long lclNumerator;
		private long lclDenominator;
		/// <summary>
		/// Default constructor
		/// </summary>
		public RationalType() 
		{
			// The default constructor gives a zero denominator. Callers must set a real
			// denominator before the value is used as a ratio.
			lclNumerator=0;
			lclDenominator=0;
		}
		/// <summary>
		/// Parameterized Constructor
		/// </summary>
		/// <param name="numerator">The numerator, an integer value</param>
		/// <param name="denominator">The denominator, an integer value</param>
		public RationalType(long numerator, long denominator)
		{
			lclNumerator=numerator;
			lclDenominator=denominator;
		}

		/// <summary>
		/// The Numerator of this rational numbers.
		/// </summary>
		public long Numerator
		{
			get
			{
				return lclNumerator;
			}
			set
			{
				lclNumerator=value;
			}
		}
		/// <summary>
		/// The Denominator of this rational number.
		/// </summary>
		public long Denominator
		{
			get
			{
				return lclDenominator;
			}
			set
			{
				lclDenominator=value;
			}
		}
	}
}
