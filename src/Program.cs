/*
 * Runs a script from the command line. Arguments become a map of options, and the last argument is
 * taken as the source file. The expressions are then either loaded from a precompiled file named
 * by -i, or read from source, passed through the precompiler, tokenized without whitespace and
 * parsed. The result can be written as a dot graph with -dot or saved as precompiled output with
 * -o, which then ends the program; otherwise it is handed to the executor and run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using FParser.Parser;
using FParser.Runtime;
using FParser.Executor;
using FParser.Visualization;
using FParser.Tools;

namespace FParser
{
    class Program
    {
        static void Main(string[] args)
        {
            Dictionary<string, string> args_map = new Dictionary<string,string>();

            if (args.Length > 0) {
                // The last argument is still walked by the loop below and entered into the map as
                // well.
                String src_file = args[args.Length-1];
                for (int i=0; i<args.Length; i++) {
                    if (args[i].Contains('=')) {
                        String [] spl = args[i].Split('=');
                        // Only the text between the first and any second '=' is kept as the value,
                        // so "a=b=c" stores "b"; a repeated option makes Add throw.
                        args_map.Add(spl[0], spl[1]);
                    } else {
                        // A bare flag maps to null; for -i that makes the existence check below
                        // fail, so the not-found message is printed.
                        args_map.Add(args[i], null);
                    }
                }

                // Runs if the file named by "-i" exists or, without "-i", the source file does.
                if (args_map.ContainsKey("-i") ? File.Exists(args_map["-i"]) : File.Exists(src_file)) {
                    List<Expression> expressions = new List<Expression>();
                    if (args_map.ContainsKey("-i")) {
                        if (args_map["-i"] != null) {
                            expressions = OpCodeSerialization.DeserializeExpressions(args_map["-i"]);
                        }
                    } else {
                        StreamReader rdr = new StreamReader(src_file);
                        String src = rdr.ReadToEnd();
                        rdr.Close();

                        PreCompiler preCompiler = new PreCompiler(src);
                        src = preCompiler.Process();

                        Tokenizer tkz = new Tokenizer(src);
                        List<Token> rawTokens = tkz.Tokenize(true);
                        TokenParser tp = new TokenParser(rawTokens);
                        expressions = tp.Parse();
                    }

                    if (args_map.ContainsKey("-dot")) {
                        if (args_map["-dot"] != null) {
                            DotExporter dotExporter = new DotExporter(expressions);
                            StreamWriter w = new StreamWriter(args_map["-dot"]);
                            w.Write(dotExporter.Export());
                            w.Close();
                        }
                    }
                    if (args_map.ContainsKey("-o")) {
                        if (!args_map.ContainsKey("-i")) { //not valid in "combined" use
                            if (args_map["-o"] != null) {
                                OpCodeSerialization.SerializeExpressions(expressions, args_map["-o"]);
                                // Exiting here means a compiled program is written but not run.
                                Environment.Exit(0);
                            }
                        }
                    }

                    Executor.Executor exec = new Executor.Executor(expressions);
                    exec.Run();
                } else {
                    // Even when -i was given, the message names the last argument rather than the
                    // -i path.
                    Console.WriteLine("Error: the file " + src_file + " cannot be found.");
                }
            } else {
                Console.WriteLine("Synopsis: FParser.exe [OPTIONS] sourcefile\n" +
                                  "Options:\n" +
                                  "\t-o\tCreate precompiled output file.\n" +
                                  "\t-i\tLoad precompiled file.\n" +
                                  "\t-dot\tCreate dot output graph.");
            }
        }
    }
}
