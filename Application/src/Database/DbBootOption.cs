/*
 * Holds two folder paths with relative defaults, "profile" and "language", each behind a plain
 * get/set property.
 */
namespace Application.Database
{
    sealed class DbBootOption
    {
        string profile_path_ = "profile";

        string language_path_ = "language";

        public string ProfilePath
        {
            get
            {
                return profile_path_;
            }
            set
            {
                profile_path_ = value;
            }
        }

        public string LanguagePath
        {
            get
            {
                return language_path_;
            }
            set
            {
                language_path_ = value;
            }
        }
    }
}
