namespace EditLord
{
    public static class MultiPerks
    {
        // Set by the all-perks-with-multi-perks button.
        public static bool _multiPerks;
    }
}
