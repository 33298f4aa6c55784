/*
 * Lists three dialog placements numbered from 1, so the default value 0 matches no member.
 */
namespace DataBaseLib
{
	public enum DialogDirectionType
	{
		Left = 1,
		Right = 2,
		Center = 3,
	}
}
