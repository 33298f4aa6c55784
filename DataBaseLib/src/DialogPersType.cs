/*
 * Enumerates dialog speakers numbered 1 to 15; PhraseDialogAction.ConvertDialogPersType maps a
 * lowercase XML name onto each of them.
 */
namespace DataBaseLib
{
	public enum DialogPersType
	{
		Dwarf = 1,
		DwarfCenter = 2,
		CatNoGlasses = 3,
		CatGlasses = 4,
		Wizard = 5,
		Fairy = 6,
		FairyCenter = 7,
		Scroll = 8,
		DwarfHypno = 9,
		FairyHypno = 10,
		WizardHypno = 11,
		Sloth = 12,
		Panther = 13,
		Hare = 14,
		Squirrel = 15,
	}
}
