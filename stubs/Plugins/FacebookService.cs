// Stand-in for the Facebook service (sign-in and posting feed stories).
// No account is signed in on this device: every post answers at once, through its callback,
// not logged in, and nothing is posted.
using System;

public static class FeedService
{
	// Posts a story (title and text) to the signed-in user's feed. The callback gets whether a user
	// is logged in, which is also whether the story was posted.
	public static void PostStory(string title, string text, Action<bool> answered)
	{
		answered(false);
	}
}
