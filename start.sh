#!/bin/sh
# Starts the program with its stand-ins: builds it, puts the device stand-in (libcoredll.so,
# libsms.so) and a properties.dat pointing at the listings server stand-in beside the exe, starts
# that server on 127.0.0.1:$PORT (8123 unless set) and runs the program under Mono. The display
# comes from $DISPLAY (under Xvfb: Xvfb :99 & DISPLAY=:99 sh start.sh).
set -e
cd "$(dirname "$0")"
PORT="${PORT:-8123}"
dotnet build src/DraraRex.csproj
dotnet build stubs/ListingsServer/ListingsServer.csproj
out=src/bin/Debug/net48
sh stubs/device/build.sh "$out"
url="http://127.0.0.1:$PORT/"
cat > "$out/properties.dat" <<PROPERTIES
baseurl=$url
hotlist_shows_url=${url}feeds/hotlist_shows.xml
hotlist_movies_url=${url}feeds/hotlist_movies.xml
news_entertainment_url=${url}feeds/news_entertainment.xml
news_watercooler_url=${url}feeds/news_watercooler.xml
news_insider_url=${url}feeds/news_insider.xml
news_soapnews_url=${url}feeds/news_soaps.xml
PROPERTIES
mono stubs/ListingsServer/bin/Debug/net48/ListingsServer.exe "$PORT" &
server=$!
trap 'kill $server' EXIT
cd "$out"
MONO_IOMAP=all mono DraraRex.exe
