/*
 * Three setup modes, each pinned to a fixed integer value.
 */
namespace App.Terminal
{
    namespace Setup
    {
        	public enum SetupMode
		{
			/// <summary>
			/// Zero makes Standard the default for any uninitialized SetupMode.
			/// </summary>
			Standard = 0,
			Other = 1,
			GuanLY = 10,
		}
    }
}
