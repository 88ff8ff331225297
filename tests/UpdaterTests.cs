using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Xunit;

public class UpdaterTests
{
    static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));

    // Runs the built updater in `dir` as its users do, against the stand-in serving each of `served` as "NAME v2".
    static string Run(string dir, string list, params string[] served)
    {
        var site = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory($"{site}/new");
        foreach (var name in served) File.WriteAllText($"{site}/new/{name}", name + " v2");
        File.WriteAllText($"{dir}/DownloadList.xml", list);
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        var port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        using var server = Process.Start("python3", $"{Root}/stubs/update-server.py {port} {site}");
        var start = new ProcessStartInfo("mono", $"{Root}/src/bin/Debug/net48/BeldeBex.WinDownloader.exe")
            { WorkingDirectory = dir, RedirectStandardInput = true, RedirectStandardOutput = true };
        start.Environment["MONO_IOMAP"] = "all";
        start.Environment["http_proxy"] = $"http://127.0.0.1:{port}";
        using var updater = Process.Start(start)!;
        updater.StandardInput.Close();
        var output = updater.StandardOutput.ReadToEnd();
        server.Kill();
        return output;
    }

    [Fact]
    public void UpdateClosesTheAppDeletesTheModelAndDownloadsEveryListedFile()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        File.Copy("/bin/sleep", $"{dir}/BeldeBex.Win");
        using var app = Process.Start($"{dir}/BeldeBex.Win", "60");
        File.WriteAllText($"{dir}/Model.xafml", "model");
        Run(dir, "<Files><File>BeldeBex.Win.exe</File><File>a.dll</File></Files>", "BeldeBex.Win.exe", "a.dll");
        Assert.True(app.WaitForExit(5000));
        Assert.False(File.Exists($"{dir}/Model.xafml"));
        Assert.Equal("BeldeBex.Win.exe v2", File.ReadAllText($"{dir}/BeldeBex.Win.exe"));
        Assert.Equal("a.dll v2", File.ReadAllText($"{dir}/a.dll"));
    }

    [Fact]
    public void FileTheServerLacksIsReportedAndTheNextIsStillDownloaded()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        var output = Run(dir, "<Files><File>gone.dll</File><File>a.dll</File></Files>", "a.dll");
        Assert.Contains("Phat sinh loi: System.Net.WebException", output);
        Assert.False(File.Exists($"{dir}/gone.dll"));
        Assert.Equal("a.dll v2", File.ReadAllText($"{dir}/a.dll"));
    }
}
