# Build both parts and the tests, run the tests under Mono, start the program.
XUNIT = $(HOME)/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
RUN = MONO_IOMAP=all $(if $(DISPLAY),,xvfb-run -a)

.PHONY: deps build test start

deps:
	command -v mono >/dev/null && command -v xvfb-run >/dev/null && [ -e /usr/lib/x86_64-linux-gnu/libsqlcipher.so.0 -o -e /usr/lib/aarch64-linux-gnu/libsqlcipher.so.0 ] || \
	  (apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel libgdiplus xvfb xauth libsqlcipher0 fonts-wqy-microhei)

build:
	dotnet build 001_CalnoBex/CalnoBex.csproj
	dotnet build tests/Tests.csproj

test: deps build
	cd tests/bin/Debug/net48 && $(RUN) mono $(XUNIT) Tests.dll

start: build
	cd 001_CalnoBex/bin/Debug/net48 && $(RUN) mono CalnoBex.exe
