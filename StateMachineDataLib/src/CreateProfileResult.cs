/*
 * Lists three profile-creation outcomes: Ok, ExistName and Empty, with Ok first (value 0).
 */
namespace StateMachineDataLib
{
	public enum CreateProfileResult
	{
		Ok,
		ExistName,
		Empty
	}
}
