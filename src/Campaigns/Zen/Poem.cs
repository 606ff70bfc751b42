/*
 * Holds one poem's fields, read from a JSON object whose values are all strings, and formats its
 * text for display. The JSON constructor fills the fields through Deserialize. The enabled flag is
 * not part of that JSON and is managed by CampaignPoetry. FormattedText combines the indented
 * poem, the author and the number.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BRIREVAN.Extensions;

namespace BRIREVAN.Campaigns.Zen
{
    public class Poem
    {
        public int number;
        public string author;
        public string text;
        public string originalAuthor;
        public string originalText;
        public string commentary;
        public string title;
        /// <summary>
        /// Unlock flag; false after construction, set by CampaignPoetry.
        /// </summary>
        public bool enabled;

        public Poem()
        {
        
        }

        public Poem(string json)
        {
            Deserialize(json);
        }

        /// <summary>
        /// Example: poem 7 by A gives the formatted poem, a blank line, then "A  [#7]".
        /// </summary>
        public string FormattedText
        {
            get
            {
                return "{0}\n\n{1}  [#{2}]".Format3(FormatPoemText(text, number), author, number);
            }
        }

        /// <summary>
        /// Writes every field except enabled, each as a string, number included.
        /// </summary>
        public string Serialize(bool prettyPrint = true)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data["number"] = number.ToString();
            data["author"] = author;
            data["text"] = text;
            data["originalAuthor"] = originalAuthor;
            data["originalText"] = originalText;
            data["commentary"] = commentary;
            data["title"] = title;
            LitJson.JsonWriter w = new LitJson.JsonWriter();
            w.PrettyPrint = prettyPrint;
            LitJson.JsonMapper.ToJson(data, w);
            return w.ToString();
        }

        /// <summary>
        /// Missing keys are logged and skipped, and the result is still true. It returns false only
        /// when parsing throws, for example when number is not an integer string; number is read
        /// first, so that failure leaves every other field unset.
        /// </summary>
        public bool Deserialize(string json)
        {
            bool rc = false;
            try
            {
                Dictionary<string, string> data = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(json);
                if (data.ContainsKey("number") == true)
                {
                    number = int.Parse(data["number"]);
                }
                else
                {
                    Log.Error("Poem.Deserialize() number not found".Format());
                }
                if (data.ContainsKey("text") == true)
                {
                    text = data["text"];
                }
                else
                {
                    Log.Error("Poem.Deserialize() text not found".Format());
                }
                if (data.ContainsKey("originalText") == true)
                {
                    originalText = data["originalText"];
                }
                else
                {
                    Log.Error("Poem.Deserialize() originalText not found".Format());
                }
                if (data.ContainsKey("author") == true)
                {
                    author = data["author"];
                }
                else
                {
                    Log.Error("Poem.Deserialize() author not found".Format());
                }
                if (data.ContainsKey("originalAuthor") == true)
                {
                    originalAuthor = data["originalAuthor"];
                }
                else
                {
                    Log.Error("Poem.Deserialize() originalAuthor not found".Format());
                }
                if (data.ContainsKey("commentary") == true)
                {
                    commentary = data["commentary"];
                }
                else
                {
                    Log.Error("Poem.Deserialize() commentary not found".Format());
                }
                if (data.ContainsKey("title") == true)
                {
                    title = data["title"];
                }
                else
                {
                    Log.Error("Poem.Deserialize() title not found".Format());
                }
                rc = true;
            }
            catch (System.Exception ex)
            {
                Log.Error("Poem.Deserialize() failed with {0}".Format2(ex.ToString()));
            }
            return rc;
        }

        /// <summary>
        /// Expects exactly five parts after splitting on newline and indents the second, fourth and
        /// fifth by two spaces. Example: "a\nb\nc\nd\ne" becomes "a\n  b\nc\n  d\n  e". A text
        /// ending in a newline splits into six parts and takes the fallback.
        /// </summary>
        public string FormatPoemText(string poem, int number)
        {
            string[] lines = poem.Split(new string[] { "\n" }, System.StringSplitOptions.None);
            if (lines.Length != 5)
            {
                Log.Error("Poem.FormatPoemText() parsing error on poem number {0}, incorrect number of lines={1}".Format2(number, lines.Length));
                // The poem is returned whole, without the indents.
                return string.Format("{0}\n", poem);
            }
            return string.Format("{0}\n  {1}\n{2}\n  {3}\n  {4}", lines[0], lines[1], lines[2], lines[3], lines[4]);
        }

        public override string ToString()
        {
            return "[#{0}] {1} {2} ".Format3(number, author, text.Truncate(20));
        }

    }
}
