/*
 * Screen names; Main is zero and each later page counts up by one.
 */
using UnityEngine;

public enum PageName {
	Main,
	Select,
	Confirm,
	Shop,
	Pet,
	Setting,
	Guide,
	Window,
	Game
}
