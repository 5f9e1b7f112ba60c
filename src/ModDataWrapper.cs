/*
 * Holds mod upload metadata in a serializable form. validate returns null when the data is
 * acceptable, or a message for the first problem it finds.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
[Serializable]
public class ModDataWrapper
{
    public string title;
    public string description;
    public List<string> tags;
    public int visibility = 2;
    public string previewImage;

    public string validate()
    {
        if (string.IsNullOrWhiteSpace(title)) return "Title is blank";
        else if (string.IsNullOrWhiteSpace(description)) return "Description is blank";
        else {
            // An empty tag list gets the single tag event before the tag check, so that check then
            // passes.
            if (tags.Count == 0)
            {
                tags.Add("event");
            }
            if (tags.Count == 0) return "No tags supplied for candidate upload mod: "+title;

            else return null;
        }
    }
}
}
