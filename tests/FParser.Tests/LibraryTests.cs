/*
 * Runs small scripts through ScriptRunner and compares what they print, covering console input,
 * files, time, member counts, threads, included files, processes and string functions. The last
 * test calls TypeEnumerator directly, with no process. xUnit creates a new class instance, and so
 * a new temp folder, for each test.
 */
using System;
using System.Diagnostics;
using System.IO;
using FParser.Runtime;
using FParser.Runtime.Libraries.Array;
using Xunit;

namespace FParser.Tests
{
    public class LibraryTests
    {
        private readonly ScriptRunner runner = new ScriptRunner();

        [Fact]
        public void StdIO()
        {
            // readLine prints its prompt without a newline and reads "bob" from stdin, so strlen
            // gives 3; echo_r prints each member on a tab-indented line and ends with a blank
            // line.
            var result = runner.Run("$n = readLine(\"name? \");\necho(\"hi \", $n, \" \", strlen($n));\n$p.a = 1;\necho_r($p);", "bob\n");
            Assert.Equal("name? hi bob 3\n[p] => Object()\n\t[a] => 1\n\n", result.Output);
        }

        [Fact]
        public void Files()
        {
            var result = runner.Run("$f = fopen(\"out.txt\");\nfwrite($f, \"abc\");\necho(fclose($f), \" \");\n" +
                "echo(fgeta(\"out.txt\"), \" \", fremove(\"out.txt\"), \" \", fremove(\"out.txt\"));");
            // fclose gives 1. The first fremove gives 1 and the second gives 0, because by then
            // the file is gone.
            Assert.Equal("1 abc 1 0", result.Output);
            // The script runs with runner.Folder as its working directory, so "out.txt" resolves
            // there.
            Assert.False(File.Exists(Path.Combine(runner.Folder, "out.txt")));
        }

        [Fact]
        public void Time()
        {
            var clock = Stopwatch.StartNew();
            var result = runner.Run("$t = timestamp();\nsleep(1000);\necho($t);");
            // sleep takes milliseconds, so the whole run must last at least one second.
            Assert.True(clock.ElapsedMilliseconds >= 1000);
            // timestamp gives Unix seconds, and the value is accepted if it falls within the last
            // minute.
            Assert.InRange(long.Parse(result.Output), DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        }

        [Fact]
        public void ArrayCountsMembers()
        {
            Assert.Equal("3", runner.Run("$a.x = 1;\n$a.y = 2;\n$a.z = 3;\necho(count($a));").Output);
        }

        [Fact]
        public void ThreadRunsAFunctionAndIsListed()
        {
            var result = runner.Run("function work { echo(\"worked \"); }\nthread(\"work\");\nsleep(1000);\n$l = threadlist();\necho(count($l));\necho_r($l);");
            // The second sleep gives the thread time to finish, so threadlist holds one entry,
            // work, in the Stopped state.
            Assert.Equal("worked 1\n[l] => \n\t[work] => Stopped\n\n", result.Output);
        }

        [Fact]
        public void CoreUsesFilesRunsProcessesAndExits()
        {
            runner.Write("inc.fs", "/* helper (greets) */\nfunction greet { echo(\"hello \", $1, \" \"); }");
            // The output "01" matches the exit statuses of the host's true and false commands.
            // exit() ends the script with code 0 before "after" is printed.
            var result = runner.Run("use(\"inc.fs\");\ngreet(\"x\");\necho(process(\"true\"), process(\"false\"));\nexit();\necho(\"after\");");
            Assert.Equal("hello x 01", result.Output);
            Assert.Equal(0, result.ExitCode);
        }

        [Fact]
        public void StringFunctions()
        {
            var result = runner.Run("echo(trim(\"  hi \"), \".\", str_get(\"abc\", 1), str_set(\"abc\", 90, 1), ord(\"A\"), chr(66), str_concat(\"x\", \"y\"));");
            // Trace: "hi", ".", str_get gives "b" (indexes start at 0), str_set puts character 90,
            // "Z", at index 1 to give "aZc", then 65, "B" and "xy".
            Assert.Equal("hi.baZc65Bxy", result.Output);
        }

        [Fact]
        public void TypeEnumeratorReturnsEveryMemberInOrder()
        {
            var list = new BaseType("list");
            foreach (var name in new[] { "a", "b", "c" })
                list.ObjTypes.Add(name, new BaseType(name));
            var enumerator = new TypeEnumerator(list);

            Assert.Equal("a", enumerator.getNext().Name);
            Assert.Equal("b", enumerator.getNext().Name);
            Assert.Equal("c", enumerator.getNext().Name);
            // After the three members the enumerator throws rather than returning null; ThrowsAny
            // also accepts subclasses of the exception.
            Assert.ThrowsAny<ArgumentOutOfRangeException>(() => enumerator.getNext());
        }
    }
}
