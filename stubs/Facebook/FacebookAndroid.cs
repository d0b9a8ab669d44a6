// Stand-in for the Prime31 Facebook plugin for Android, a sign-in service: nobody is reached,
// a login always succeeds, and it prints what it does.
using System;

public static class FacebookAndroid {
	static bool loggedIn;

	public static void init(bool printDebugOutput) {
		Console.WriteLine("Facebook: init");
	}

	public static bool isSessionValid() {
		return loggedIn;
	}

	public static void loginWithReadPermissions(string[] permissions) {
		loggedIn = true;
		Console.WriteLine("Facebook: logged in, asked for " + string.Join(", ", permissions));
	}

	public static void postMessage(string message) {
		Console.WriteLine("Facebook: posted \"" + message + "\"");
	}
}
