/* Counts down, squares each number with a function and prints a small report. */
function square { return $1 * $1; }

$n = 5;
$total = 0;
while ($n > 0) {
    $sq = square($n);
    echo($n, " squared is ", $sq, "\n");
    $total = $total + $sq;
    $n = $n - 1;
}
$name = trim("   FScript   ");
echo("Sum of squares: ", $total, "\n");
echo($name, " has ", strlen($name), " letters\n");
