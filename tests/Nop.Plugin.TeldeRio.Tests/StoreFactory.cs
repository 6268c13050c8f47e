using System.Linq.Expressions;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Nop.Core;
using Nop.Data;

namespace Nop.Plugin.TeldeRio.Tests;

/// <summary>The stand-in store on its own temporary database, called over HTTP as TeldeRio calls it.</summary>
public class StoreFactory : WebApplicationFactory<Program>
{
    /// <summary>
    /// Each factory gets its own directory, so test classes running in parallel never share a
    /// database file. Dispose deletes the directory.
    /// </summary>
    private readonly string _directory = Path.Combine(Path.GetTempPath(), "telderio-tests-" + Guid.NewGuid().ToString("N"));
    private HttpClient _client;
    private string _token;

    /// <summary>
    /// Redirects are not followed, so TokenAsync can read the Location header of Connect's
    /// redirect. Every call shares one client.
    /// </summary>
    public HttpClient Client => _client ??= CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });

    public string DatabasePath => Path.Combine(_directory, "nop.db");

    protected override void ConfigureWebHost(IWebHostBuilder builder) => builder.UseSetting("Database", DatabasePath);

    /// <summary>The API token, as Connect hands it to TeldeRio.</summary>
    public async Task<string> TokenAsync()
    {
        // The token is cached, so Connect runs only once per factory.
        if (_token != null)
            return _token;

        var response = await Client.GetAsync("/Admin/TeldeRio/Configuration/Connect");
        // The token is taken from the query of the redirect target. A response with no Location
        // header throws here.
        return _token = System.Web.HttpUtility.ParseQueryString(response.Headers.Location!.Query)["token"];
    }

    /// <summary>
    /// The token is appended with '&amp;' when the path already has a query: "/a?b=1" becomes
    /// "/a?b=1&amp;token=…", and "/a" becomes "/a?token=…".
    /// </summary>
    public async Task<string> WithTokenAsync(string path) => $"{path}{(path.Contains('?') ? '&' : '?')}token={await TokenAsync()}";

    public async Task<HttpResponseMessage> SendAsync(HttpMethod method, string path, object body = null)
    {
        var request = new HttpRequestMessage(method, await WithTokenAsync(path));
        if (body != null)
            request.Content = new StringContent(JsonConvert.SerializeObject(body), System.Text.Encoding.UTF8, "application/json");
        return await Client.SendAsync(request);
    }

    public async Task<JToken> GetAsync(string path)
    {
        var response = await SendAsync(HttpMethod.Get, path);
        Assert.True(response.IsSuccessStatusCode, $"{path}: {(int)response.StatusCode} {await response.Content.ReadAsStringAsync()}");
        return JToken.Parse(await response.Content.ReadAsStringAsync());
    }

    public async Task<JToken> SendJsonAsync(HttpMethod method, string path, object body)
    {
        var response = await SendAsync(method, path, body);
        var content = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{path}: {(int)response.StatusCode} {content}");
        // An empty success body yields null instead of a parse error.
        return string.IsNullOrEmpty(content) ? null : JToken.Parse(content);
    }

    /// <summary>The store's rows of an entity, read through its repository.</summary>
    public async Task<List<T>> RowsAsync<T>(Expression<Func<T, bool>> predicate = null) where T : BaseEntity
    {
        using var scope = Services.CreateScope();
        var repository = scope.ServiceProvider.GetRequiredService<IRepository<T>>();
        // Rows are ordered by Id, so they come back in insertion order and tests can compare them
        // by position.
        return (await repository.GetAllAsync(query => predicate == null ? query.OrderBy(e => e.Id) : query.Where(predicate).OrderBy(e => e.Id))).ToList();
    }

    public async Task InsertAsync<T>(T entity) where T : BaseEntity
    {
        using var scope = Services.CreateScope();
        await scope.ServiceProvider.GetRequiredService<IRepository<T>>().InsertAsync(entity);
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // Pooled connections hold the database file open. They are released after the host stops,
        // so the directory can be deleted.
        SqliteConnection.ClearAllPools();
        if (Directory.Exists(_directory))
            Directory.Delete(_directory, true);
    }
}
