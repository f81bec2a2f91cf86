/*
 * Gives each property kind an explicit integer code, so reordering the members never changes a
 * kind's value.
 */
using System.Management;
using Microsoft.Win32;

namespace PCClass
{
	/// <summary>
	/// THIS ENUM DEFINES THE TYPE OF PROPERTY this structure describes
	/// </summary>
	internal enum PropertyType
	{
		Text = 0,
		Number = 1,
		Check = 2,
		File = 3,
		Classification = 4,
        Agent = 5,
    }
}
