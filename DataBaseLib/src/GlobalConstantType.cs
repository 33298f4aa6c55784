/*
 * Names two global constant keys with the numeric codes 1 and 2.
 */
namespace DataBaseLib
{
	public enum GlobalConstantType
	{		
		DarkFonByDefault = 1,	
		UseSnowflakes = 2,
	}
}
