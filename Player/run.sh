#!/usr/bin/env bash
# Plays jobs: starts the server stand-in, runs the Player once per touch script (standard input when none is named,
# so `Player/run.sh first.txt second.txt` is a first and a second start against one server), then stops the server.
# QUIZTAYO_PORT picks the port (default 5080), QUIZTAYO_DATA the PlayerPrefs folder (default ./.quiztayo).
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
PORT="${QUIZTAYO_PORT:-5080}"
DATA="${QUIZTAYO_DATA:-$PWD/.quiztayo}"
export QUIZTAYO_SERVER="http://127.0.0.1:$PORT" QUIZTAYO_DATA="$DATA"
mkdir -p "$DATA"

dotnet build "$ROOT/stubs/QuizServer" -v q -nologo -clp:NoSummary >&2
dotnet build "$ROOT/Player" -v q -nologo -clp:NoSummary >&2

set -m   # the server in its own process group, so that stopping it stops what `dotnet run` started
dotnet run --no-build --project "$ROOT/stubs/QuizServer" -- "$PORT" >"$DATA/server.log" 2>&1 &
SERVER=$!
set +m
trap 'kill -- -$SERVER 2>/dev/null || true' EXIT

for i in $(seq 150); do
    (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null && break
    sleep 0.2
done

if [ $# -eq 0 ]; then
    dotnet run --no-build --project "$ROOT/Player"
fi
for script in "$@"; do
    dotnet run --no-build --project "$ROOT/Player" < "$script"
done
