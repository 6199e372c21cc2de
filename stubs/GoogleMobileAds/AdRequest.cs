// Stand-in for Google Mobile Ads' AdRequest and its Builder: the request only carries its keywords,
// as no ad server reads it.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        internal readonly List<string> keywords;

        AdRequest(Builder builder)
        {
            keywords = new List<string>(builder.keywords);
        }

        public class Builder
        {
            internal readonly List<string> keywords = new List<string>();

            public Builder AddKeyword(string keyword)
            {
                keywords.Add(keyword);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(this);
            }
        }
    }
}
