# Build both parts, the stand-ins and the tests, run the tests under Mono, start the program.
XUNIT = $(HOME)/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
RUN = MONO_IOMAP=all LD_LIBRARY_PATH=. DALNETO_TIME_SERVER=127.0.0.1 DALNETO_SERVICES_URL=http://127.0.0.1:18080/index.php/Home/Api/ $(if $(DISPLAY),,xvfb-run -a -s "-screen 0 1280x900x24")
PACKAGES = mono-devel libgdiplus xvfb xauth libsqlcipher0 fonts-wqy-microhei gcc libx11-dev libxtst-dev openbox

.PHONY: deps build stubs test start

deps:
	dpkg -s $(PACKAGES) >/dev/null 2>&1 || \
	  (apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y $(PACKAGES))

stubs:
	$(MAKE) -C stubs/chat
	cp stubs/chat/bin/libuser32.so CalnoBex/bin/Debug/net48/
	cp stubs/chat/bin/libuser32.so tests/bin/Debug/net48/

build:
	dotnet build CalnoBex/CalnoBex.csproj
	dotnet build tests/Tests.csproj
	$(MAKE) stubs

# A runner cut off before its summary writes no results file, whatever its exit code.
test: deps build
	rm -f tests/bin/Debug/net48/results.xml
	cd tests/bin/Debug/net48 && $(RUN) mono $(XUNIT) Tests.dll -noshadow -noappdomain -xml results.xml
	test -s tests/bin/Debug/net48/results.xml

start: build
	cd CalnoBex/bin/Debug/net48 && $(RUN) mono CalnoBex.exe
