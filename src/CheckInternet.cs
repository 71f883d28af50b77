/*
 * Checks a web address about every 50 seconds on a background task. InternetStatus becomes true
 * only when the first 80 characters of a 2xx response contain a marker string; an exception, a
 * non-2xx status or other content gives false.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CheckInternet : MonoBehaviour
{
    float timer;

    public bool InternetStatus = false;

    public string address = "http://google.com";

    public string GetHtmlFromUri(string resource)
    {
        string html = string.Empty;
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
        try
        {
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            {
                // Only 2xx status codes are read; any other status leaves html empty.
                bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
                if (isSuccess)
                {
                    using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                    {
                        //We are limiting the array to 80 so we don't have
                        //to parse the entire html document
                        char[] cs = new char[80];
                        int count = reader.Read(cs, 0, cs.Length);
                        foreach (char ch in cs.Take(count))
                        {
                            html += ch;
                        }
                    }
                }
            }
        }
        catch
        {
            // Any exception, such as having no network, returns an empty string, which Update
            // treats as offline.
            return "";
        }
        return html;
    }

    void Start()
    {

    }

    async void Update()
    {
        timer -= Time.deltaTime;
        if (timer < 0)
        {
            // timer starts at 0, so the first check runs on the first frame.
            timer = 50;

            // The blocking request runs off the main thread; later frames keep updating while it
            // waits, and the timer reset above stops overlapping checks.
            string s = await Task.Run(() => GetHtmlFromUri(address));
            if (s == "")
            {
                InternetStatus = false;
            }
            else
            {
                if (!s.Contains("schema.org/WebPage"))
                {
                    InternetStatus = false;
                }
                else
                {
                    InternetStatus = true;
                }
            }
        }
    }
}
