/*
 * Holds an API call's base URL, method name and parameters; the full URL is the base URL with the
 * method appended directly, with no separator added.
 */
using System.Collections.Generic;

public class Request {

    public string method;
    public Dictionary<string, string> parameters;

    private string url;

    public Request(string url, string method, Dictionary<string, string> parameters) {
        this.url = url;
        this.method = method;
        this.parameters = parameters;
    }

    public string getFullUrl() {
        return this.url + this.method;
    }
}
