/*
 * Starts the built program as a separate process and checks its output and exit code. The tests
 * cover the usage and missing-file messages, arithmetic, operator precedence, member access,
 * parsing to the end of a script, functions, branches and loops, bound variables, the graph and
 * precompile options, and runtime error messages. Output is read from stdout only, so the error
 * texts checked here must appear there.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace FParser.Tests
{
    public class ProgramTests
    {
        private readonly ScriptRunner runner = new ScriptRunner();

        [Fact]
        public void WithoutArgumentsOrFileItSaysHowToStart()
        {
            // An empty argument string passes no arguments at all.
            Assert.StartsWith("Synopsis: FParser.exe [OPTIONS] sourcefile\n", runner.Start("").Output);
            Assert.Equal("Error: the file missing.fs cannot be found.\n", runner.Start("missing.fs").Output);
        }

        [Fact]
        public void ScriptComputesVariablesMembersAndOperations()
        {
            // The commented-out echo must not run. Trace: $p.y is 7 + 5 = 12, 7 - 9 = -2, 7 / 2 =
            // 3 (integer division), 6 & 3 = 2, 6 | 3 = 7, and + joins two strings.
            var result = runner.Run("/* echo(\"hidden\"); */\n$p.x = 7;\n$p.y = $p.x + 5;\n" +
                "echo($p.y, \" \", $p.x - 9, \" \", 6 * 7, \" \", 7 / 2, \" \", 6 & 3, \" \", 6 | 3, \" \", \"ab\" + \"cd\");");
            Assert.Equal("12 -2 42 3 2 7 abcd", result.Output);
            Assert.Equal(0, result.ExitCode);

            // Operators join to the left, * and / first; a plain value set on a copy leaves the
            // members of the original.
            Assert.Equal("5 10 14 2 7", runner.Run("echo(10 - 3 - 2, \" \", 2 * 3 + 4, \" \", 2 + 3 * 4, \" \", 8 / 2 / 2, \" \");\n" +
                "$p.x = 7;\n$q = $p;\n$q = 1;\necho($p.x);").Output);
        }

        [Fact]
        public void ParsingReadsToTheEndOfTheScript()
        {
            // Each script has a construct near its end that must not stop execution early: an
            // indexed assignment, a final statement with no semicolon, and an unterminated comment
            // running over 40 lines.
            Assert.Equal("after", runner.Run("$a[1] = 5;\necho(\"after\");").Output);
            Assert.Equal("42", runner.Run("function show { echo($1); }\n$x bind show;\n$x = 42").Output);
            Assert.Equal("a", runner.Run("echo(\"a\");\n/* open" + string.Concat(Enumerable.Repeat("\nline", 40))).Output);
        }

        [Fact]
        public void FunctionsTakeArgumentsReturnAndRecurse()
        {
            // apply calls the function whose name it is given as a string. fact recurses down to
            // 1, giving 120. find returns 3 from inside an if nested in a while, so the final
            // return 99 never runs.
            var result = runner.Run("function add { return $1 + $2; }\nfunction mul { return $1 * $2; }\n" +
                "function apply { return $1($2, $3); }\n" +
                "function fact { if ($1 <= 1) { return 1; } return $1 * fact($1 - 1); }\n" +
                "function find { $i = 0; while ($i < 10) { $i = $i + 1; if ($i == 3) { return $i; } } return 99; }\n" +
                "echo(add(2, 3), \" \", fact(5), \" \", find(), \" \", apply(\"add\", 3, 4), \" \", apply(\"mul\", 3, 4));");
            Assert.Equal("5 120 3 7 12", result.Output);
        }

        [Fact]
        public void IfElseAndWhileCompare()
        {
            // Trace: the loop stops at $i = 3 because $i != 3 fails. After that, "eq", "else",
            // "gt" and "le" print, and $i >= 4 prints nothing.
            var result = runner.Run("$i = 0;\nwhile ($i < 5 and $i != 3) { $i = $i + 1; }\n" +
                "if ($i == 3 or $i == 9) { echo(\"eq \"); } else { echo(\"ne \"); }\n" +
                "if ($i != 3) { echo(\"bad \"); } else { echo(\"else \"); }\n" +
                "if ($i > 2) { echo(\"gt \"); }\nif ($i >= 4) { echo(\"bad \"); }\nif ($i <= 3) { echo(\"le \"); }\necho($i);");
            Assert.Equal("eq else gt le 3", result.Output);
        }

        [Fact]
        public void BoundFunctionSeesEveryNewValue()
        {
            // The bound function runs on every assignment, with the new value as $1, including the
            // 6 from $v + 1. Reading $v in the final echo does not call it.
            var result = runner.Run("function onset { echo(\"set \", $1, \";\"); }\n$v bind onset;\n$v = 5;\n$v = $v + 1;\necho(\" v=\", $v);");
            Assert.Equal("set 5;set 6; v=6", result.Output);
        }

        [Fact]
        public void DotGraphAndPrecompiledFiles()
        {
            runner.Write("script.fs", "function twice { return $1 * 2; }\n$x = twice(4);\necho(\"x=\", $x);");

            // -dot writes the graph file and still runs the script.
            Assert.Equal("x=8", runner.Start("-dot=graph.dot script.fs").Output);
            Assert.StartsWith("digraph {", File.ReadAllText(Path.Combine(runner.Folder, "graph.dot")));

            // -o only compiles: it prints nothing and exits with 0, and -i then runs the compiled
            // file with the same result.
            var compiled = runner.Start("-o=script.fpc script.fs");
            Assert.Equal("", compiled.Output);
            Assert.Equal(0, compiled.ExitCode);
            Assert.True(new FileInfo(Path.Combine(runner.Folder, "script.fpc")).Length > 0);

            Assert.Equal("x=8", runner.Start("-i=script.fpc").Output);

            // Empty bodies still leave whole edges.
            runner.Write("empty.fs", "function f { }\nif (1 == 1) { } else { }\nwhile (1 == 2) { }");
            runner.Start("-dot=empty.dot empty.fs");
            // The pattern matches an arrow followed only by whitespace and a line break, that is,
            // an edge with no target.
            Assert.DoesNotMatch(@"->\s*\n", File.ReadAllText(Path.Combine(runner.Folder, "empty.dot")));
        }

        [Theory]
        [InlineData("nosuch();", "The method was not found\n")]
        [InlineData("$a = $zz + 1;", "The type zz was not found.\n")]
        [InlineData("$a = \"x\" - 1;", "The type you are using is not compatible with this operation\n")]
        [InlineData("$a = 7 / 0;", "An undefined runtime error occured.\n")]
        public void RuntimeErrorPrintsItsMessageAndFails(string script, string message)
        {
            // Every error stops the script after "before ", so "after" never prints and the exit
            // code is nonzero; division by zero produces the generic message.
            var result = runner.Run("echo(\"before \");\n" + script + "\necho(\"after\");");
            Assert.Equal("before " + message, result.Output);
            Assert.NotEqual(0, result.ExitCode);
        }
    }
}
